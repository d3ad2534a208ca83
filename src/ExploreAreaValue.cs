using System.Collections.Generic;

/// <summary>
/// A region being explored (45,2 and 45,3): encounters waiting (adv_cout), the player's power,
/// seconds of exploring left (ctime) and to the next event (nexttime), and the events so far.
/// </summary>
public class ExploreAreaValue
{
    public enum Status
    {
        Idle,
        Exploring,
        Finished,
    }

    public int area_id;
    public int adv_cout;
    public int battle_num;
    public int ctime;
    public int dstatus;
    public int nexttime;
    public List<ExploreEventValue> eventlist = new List<ExploreEventValue>();
}
