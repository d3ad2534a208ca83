/// <summary>
/// One event of an exploration: event_id its XmlExploreCase row, win 1 a won fight; uname, fn and
/// battle_num name the player met in a joust, hero_id the enemy's image (0: the case's boss).
/// </summary>
public class ExploreEventValue
{
    public enum EventType
    {
        Story = 1,
        Combat,
        Boss,
        Player,
    }

    public int idx;
    public int event_id;
    public int etype_id;
    public int hero_id;
    public int win;
    public string battle_num = string.Empty;
    public string fn = string.Empty;
    public string uname = string.Empty;
    public string reward = string.Empty;
}
