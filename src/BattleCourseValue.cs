/// <summary>
/// One step of a fight: the action and what it changes on the acting card (killer_update) and on
/// the cards it hits (be_killer_update).
/// </summary>
public class BattleCourseValue
{
    public int action;
    public BattleActionValue[] killer_update;
    public BattleActionValue[] be_killer_update;
}
