/// <summary>
/// Story dungeon (chapter) row: its level gate and lock text, its star box thresholds
/// (star_level "3,6,9") and their rewards (star_reward1..3, "bid,id,num|..."), the chapter after it
/// and its nodes (cpoint1..3, XmlStronghold ids).
/// </summary>
public class XmlDungeon
{
    public int id;
    public string name;
    public string mission_show_name;
    public string mission_cover_image;
    public int level_limit1;
    public int all_stars;
    public string star_level;
    public string[] star_reward = new string[3];
    public int next_dungeon;
    public int[] cpoint = new int[3];
}
