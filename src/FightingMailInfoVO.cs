/// <summary>
/// One entry of the server's battle news (reply to 34,3).
/// </summary>
public class FightingMailInfoVO
{
    public string title;
    public string message;
}
