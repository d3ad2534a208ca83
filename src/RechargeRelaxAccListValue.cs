using System.Collections.Generic;

/// <summary>
/// One day of the top-up giveaway: ngold ingots to top up, cgold topped up so far, has 0 not
/// reached, 1 can be received, 2 received.
/// </summary>
public class RechargeRelaxAccListValue
{
    public int day;
    public int ngold;
    public int cgold;
    public int has;
    public List<ResourceValue> reward;
}
