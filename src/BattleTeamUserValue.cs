/// <summary>
/// A player of a team battle: id, nickname and the hero shown as the head.
/// </summary>
public class BattleTeamUserValue
{
    public string userid;
    public string nickName;
    public int heroid;
}
