/// <summary>
/// A member of the player's own team; the first one is its leader, pri 1 the one who starts the fight.
/// </summary>
public class FamilySmallTeamValue
{
    public int userid;
    public string nickname;
    public int level;
    public int pri;
    public int cur_num;
    public int max_num;
}
