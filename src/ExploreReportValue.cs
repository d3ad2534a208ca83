/// <summary>
/// A battle report of an exploration (45,7): btime in seconds, etype the event type (3 a BOSS
/// battle), win 1 a victory, both sides' hero and name, and battle_key the replay's key.
/// </summary>
public class ExploreReportValue
{
    public string battle_key;
    public int btime;
    public int etype;
    public int win;
    public int ak_hero_id;
    public string ak_name;
    public int df_hero_id;
    public string df_name;
}
