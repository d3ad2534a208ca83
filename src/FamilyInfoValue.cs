/// <summary>
/// One faction: a row of the faction list and the head of the player's own faction. A list row
/// with id 0 stands for "more factions".
/// </summary>
public class FamilyInfoValue
{
    public int id;
    public string name;
    public int level;
    public int num;
    public int max_num;
    public string leader;
    public string desc;
    public string inner_desc;
    public int allscore;
    // 1 once the player has applied to join it.
    public int apply;
}
