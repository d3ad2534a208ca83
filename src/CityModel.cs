using System.Collections.Generic;

/// <summary>
/// The state of the City's entries, by entry name: the red flag on each and whether it is shown.
/// Observers hear "UpdateFlag" and "UpdateVisible" with the name.
/// </summary>
public class CityModel : Model
{
    public Dictionary<string, bool> Flags = new Dictionary<string, bool>();
    public Dictionary<string, bool> Visibles = new Dictionary<string, bool>();

    public void UpdateFlag(string name, bool flag, int num)
    {
        Flags[name] = flag;
        NotifyAnObserver("UpdateFlag", name);
    }

    public void UpdateVisible(string name, bool visible)
    {
        Visibles[name] = visible;
        NotifyAnObserver("UpdateVisible", name);
    }
}
