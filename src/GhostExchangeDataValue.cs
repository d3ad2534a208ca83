/// <summary>
/// A reward of the demon hunt exchange (reply 7,4): its id, its reward and status 1 when it can be
/// claimed.
/// </summary>
public class GhostExchangeDataValue
{
    public int exid;
    public int status;
    public ResourceValue reward;
}
