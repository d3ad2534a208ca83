/// <summary>
/// A demon to catch: its slot (pos 1..5), the demon (targetid) and status 1 when it is an uncaught
/// target (set by GhostModel).
/// </summary>
public class GhostChooseValue
{
    public int pos;
    public int targetid;
    public int status;
}
