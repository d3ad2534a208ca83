/// <summary>
/// Mail kinds (MailInfoValue.status; MORE is the "load more" row MailModel adds) and states
/// (MailInfoValue.ctype).
/// </summary>
public class MailValue
{
    public const int AGREE_FAMILY = 1012;
    public const int FAMILY = 1013;
    public const int FIGHT = 1014;
    public const int FRIEND = 1015;
    public const int GO_TO_ARENA = 1016;
    public const int GO_TO_INDIBA = 1017;
    public const int HAVE_FRIEND = 1018;
    public const int MORE = 110;
    public const int NOREPLY = 1020;
    public const int ONLINEFIGHT = 1021;
    public const int REFUSED = 1022;
    public const int REPLYREFUSED = 1023;
}
