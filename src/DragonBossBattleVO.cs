/// <summary>
/// The faction's Dragonlord (reply 9,39's bossInfo): the summoned dragon (boss_id, an XmlBoss id;
/// "0" when none is summoned), its hit points, the player's attack cool-down in seconds and
/// whether the player's auto-attack is on (1).
/// </summary>
public class DragonBossBattleVO
{
    public string boss_id;
    public int hp;
    public int max_hp;
    public int coldtime;
    public int auto;
}
