/// <summary>
/// Elite dungeon row: what opens it (the story dungeon after open_mission_id - 1, the elite
/// before_eliteid), its art and its rewards (mission_rewards "bid,id,num|...").
/// </summary>
public class XmlEliteDungeon
{
    public int id;
    public string name;
    public string head_icon;
    public string cover_image;
    public int open_mission_id;
    public int before_eliteid;
    public int coins;
    public int general_soul;
    public string mission_rewards;
}
