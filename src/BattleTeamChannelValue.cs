/// <summary>
/// One fight in a lane of a team battle; action 3 means a side leaves the lane after it.
/// </summary>
public class BattleTeamChannelValue
{
    public int action;
    public BattleInfoValue battleInfo;
}
