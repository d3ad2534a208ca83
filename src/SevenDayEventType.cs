/// <summary>
/// Collects the notification and trigger names used by the seven-day screens; the shown classes
/// pass the same text as string literals.
/// </summary>
public class SevenDayEventType
{
    public const string GET_SEVENDAYINFO_RESULT = "GetSevenDayInfoResult";
    public const string GET_SEVENDAYAWARD_RESULT = "GetSevenDayAwardResult";

    public const string CLICK_DAY = "ClickDay";
    public const string CLICK_HELP = "ClickHelp";
    public const string CLICK_BUY_SELL = "ClickBuySell";
    public const string CLICK_REWARD = "ClickReward";
}
