/// <summary>
/// One exploration region of the region list (45,1): opened 1 when the player may explore it,
/// status 0 idle, 1 exploring (time seconds left), 2 completed; wb and wpvp are the player's BOSS
/// and PVP battle scores there.
/// </summary>
public class ExploreNodeValue
{
    public int area_id;
    public int opened;
    public int status;
    public int time;
    public int wb;
    public int wpvp;
}
