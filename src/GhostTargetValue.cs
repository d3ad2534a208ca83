/// <summary>
/// A target demon: its place (pos 1..4), the demon (target) and status 1 once caught.
/// </summary>
public class GhostTargetValue
{
    public int pos;
    public int target;
    public int status;
}
