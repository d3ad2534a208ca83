/// <summary>
/// A row of the Dragonlord damage ranking (reply 9,46): the player and the damage dealt; rank is
/// the row's place, from 1.
/// </summary>
public class BossBattleTopListVO
{
    public int rank;
    public string nickname;
    public int damage;
}
