/// <summary>
/// A duel of a faction dungeon fight as its standings row shows it: the round's players, the
/// winning side and the row's number (index, from 1).
/// </summary>
public class CopyBattleTeamFightValue
{
    public int index;
    public BattleTeamUserValue[] userinfo;
    public int winSide;

    public void Copy(BattleTeamRoundValue round)
    {
        userinfo = round.userinfo;
        winSide = round.winSide;
    }
}
