/// <summary>
/// The two teams of a team battle (attackers akinfo, defenders dfinfo), the fights of its three
/// lanes and the order in which the players met.
/// </summary>
public class BattleTeamInfoValue
{
    public BattleTeamUserValue[] akinfo;
    public BattleTeamUserValue[] dfinfo;
    public BattleTeamChannelValue[] channelOne;
    public BattleTeamChannelValue[] channelTwo;
    public BattleTeamChannelValue[] channelThree;
    public BattleTeamRoundValue[] battleRoundInfo;
}
