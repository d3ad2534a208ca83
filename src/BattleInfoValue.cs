/// <summary>
/// One fight: the attacking and defending cards and the course of the fight, step by step.
/// </summary>
public class BattleInfoValue
{
    public BattleCardValue[] akArmy;
    public BattleCardValue[] dfArmy;
    public BattleCourseValue[] result;
}
