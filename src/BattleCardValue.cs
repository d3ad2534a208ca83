/// <summary>
/// A hero card in a fight and its hit points at the start.
/// </summary>
public class BattleCardValue
{
    public int hero_id;
    public int hp;
}
