/// <summary>
/// The Restless Battle's day (reply to 34,1): action above 0 once the player has signed up, and
/// the day's state.
/// </summary>
public class FightingDayVO
{
    public int action;
    public FightingDayInfoVO info;
}
