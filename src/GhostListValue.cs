using System.Collections.Generic;

/// <summary>
/// The demon hunt state (replies 7,1, 7,2 and 7,3): attempts used (cur) of max today, the refresh
/// price in gold, the demon count (num), the spirit a full target set gives, the five demons to
/// choose from and the target set.
/// </summary>
public class GhostListValue
{
    public int cur;
    public int max;
    public int gold;
    public int num;
    public string ghost_gas;
    public List<GhostChooseValue> choose;
    public GhostTargetListValue target;
}
