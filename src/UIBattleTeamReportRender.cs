/*
 * Renders one round of the report list. The result sprite is "win" when winSide is 1 and "lose"
 * otherwise. The attacker and defender heads take the first two entries of userinfo and are left
 * as they were when there are fewer than two. The Check button sends the round's battleKey with
 * "CheckReport" to the list's eventHandler.
 */
using UnityEngine;

public class UIBattleTeamReportRender : UIItemRenderer
{
    private UISprite mResult;
    private UIBattleTeamHeadRender mAttacker;
    private UIBattleTeamHeadRender mDefender;

    protected override void Start()
    {
        mResult = UnityHelper.GetSprite(transform, "Result");
        mAttacker = UnityHelper.Get<UIBattleTeamHeadRender>(transform, "Attacker");
        mDefender = UnityHelper.Get<UIBattleTeamHeadRender>(transform, "Defender");

        UIButton button = UnityHelper.GetButton(transform, "Check");
        EventDelegate.Add(button.onClick, OnClickCheck);

        base.Start();
    }

    protected override void CommitData()
    {
        BattleTeamRoundValue val = mData as BattleTeamRoundValue;
        if (val != null)
        {
            mResult.spriteName = (val.winSide == 1) ? "win" : "lose";
            if (val.userinfo.Length > 1)
            {
                mAttacker.Data = val.userinfo[0];
                mDefender.Data = val.userinfo[1];
            }
        }
    }

    private void OnClickCheck()
    {
        BattleTeamRoundValue data = mData as BattleTeamRoundValue;
        if (data!=null&&eventHandler != null)
        {
            eventHandler("CheckReport", data.battleKey);
        }
    }
}
