/// <summary>
/// Server reply of a team battle (the dragon team fight 9,38, a report replay 20,2): win is 1
/// when the attackers won and 2 when the defenders won; the rewards go to the local player.
/// </summary>
public class BattleTeamFightValue
{
    public ActionResult actionResult;
    public BattleTeamInfoValue teamInfo;
    public int win;
    public int getexp;
    public int silver;
    public int hero_soul;
    public ResourceValue[] rewardinfo;
}
