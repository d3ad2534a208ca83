using System.Collections.Generic;

/// <summary>
/// The target set of the demon hunt: its title and its four target demons.
/// </summary>
public class GhostTargetListValue
{
    public string title;
    public List<GhostTargetValue> list;
}
