// Reply handler: response is the reply's data, request is the data that was sent for it.
public delegate void SocketCallback(ASObject response, ASObject request);

// Socket module numbers named by the callers (the numbers are this project's own choice).
public enum SocketModuleType
{
    LimitHero = 35,
}

public class CMD
{
    public enum CMD_MODULE
    {
        CMD_FAMILY = 9,
        CMD_MAIL = 10,
        CMD_FRIEND = 11,
    }
}

// Time-limited hero requests on module SocketModuleType.LimitHero.
public enum LimitHeroApi
{
    LimitHeroListApi = 1,
    BuyApi = 2,
}
