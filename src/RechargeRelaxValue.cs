/// <summary>
/// The top-up giveaway: today's day of the event, the seconds left, the event's dates and one
/// RechargeRelaxAccListValue a day.
/// </summary>
public class RechargeRelaxValue
{
    public int curDay;
    public int remainingTime;
    public string time_str;
    public ListCollection listvo;
}
