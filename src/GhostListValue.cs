using System.Collections.Generic;

/// <summary>
/// The demon hunt state (7,1 to 7,3): attempts used of max today, the refresh price, the demon
/// count, the spirit a full target set gives, the five demons to choose from and the target set.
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
