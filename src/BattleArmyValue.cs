/// <summary>
/// One unit of an army in a battle: its hero, its place in the line-up and whether it is shown as
/// a boss.
/// </summary>
public class BattleArmyValue
{
    public int hero_id;
    public int pos;
    public bool isBoss;
}
