/// <summary>
/// A duel of a faction dungeon fight: its number, the two players and whether the first one won.
/// </summary>
public class ArmyCopyStandingsItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        CopyBattleTeamFightValue val = (CopyBattleTeamFightValue)mData;
        UnityHelper.GetLabel(transform, "Index").text = val.index.ToString();
        UnityHelper.GetLabel(transform, "Left").text = val.userinfo[0].nickName;
        UnityHelper.GetLabel(transform, "Right").text = val.userinfo.Length > 1 ? val.userinfo[1].nickName : string.Empty;
        UnityHelper.GetLabel(transform, "Result").text = val.winSide == 1 ? "Win" : "Lose";
    }
}
