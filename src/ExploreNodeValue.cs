/// <summary>
/// A region of the region list (45,1): opened 1 when it may be explored; status 0 idle, 1 exploring
/// (time seconds left), 2 completed; wb and wpvp the player's BOSS and PVP scores there.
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
