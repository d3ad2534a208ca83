/// <summary>
/// Faction dungeon stage. mission_rewards is "type,id,count|..."; team_num is the size of a full team.
/// </summary>
public class XmlBpDungeon
{
    public int id;
    public string name;
    public string desc;
    public string head_icon;
    public string army_num_simple;
    public int coins;
    public int team_num;
    public string mission_rewards;
}
