/// <summary>
/// Events met (proc), fights won (win) and the rewards obtained.
/// </summary>
public class ExploreCommonValue
{
    public int proc;
    public int win;
    public ResourceValue[] reward = new ResourceValue[0];
}
