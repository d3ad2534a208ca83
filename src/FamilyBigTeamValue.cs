/// <summary>
/// An open team of a dungeon stage, which the player may join.
/// </summary>
public class FamilyBigTeamValue
{
    public string team_id;
    public string nickname;
    public int cur_num;
    public int max_num;
}
