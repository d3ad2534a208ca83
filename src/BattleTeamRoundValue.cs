/// <summary>
/// One duel of a team battle: its two players (attacker first), the winning side (1 attacker)
/// and the key that replays it.
/// </summary>
public class BattleTeamRoundValue
{
    public BattleTeamUserValue[] userinfo;
    public int winSide;
    public string battleKey;
}
