using System.Collections.Generic;

/// <summary>
/// One day of the server-opening gifts: flag 1 received, 2 claimable, 3 needs a top-up, 4 waiting;
/// type is set by the model (1 login, 2 luxury).
/// </summary>
public class ServiceGiftVO
{
    public int day;
    public int flag;
    public int type;
    public List<ResourceValue> award;
}
