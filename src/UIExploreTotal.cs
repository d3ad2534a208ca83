/*
 * Shows the explore summary. Four reward panels in one scroll view are bound to lists from
 * ExploreTotalValue, and Layout then stacks them vertically because their heights depend on
 * content. Report hides the panel and then fires "ClickReport"; Back and Close only hide it.
 */
using UnityEngine;

public class UIExploreTotal : UIScriptBehaviour
{
    UIExploreRewardRender mCommon;
    UIExploreRewardRender mBoss;
    UIExploreRewardRender mPvPWin;
    UIExploreRewardRender mPvPLost;
    UIScrollView mScrollView;

    protected override void Start()
    {
        mScrollView = UnityHelper.Get<UIScrollView>(this.transform, "ScrollView");
        mCommon = UnityHelper.Get<UIExploreRewardRender>(mScrollView, "Common");
        mBoss = UnityHelper.Get<UIExploreRewardRender>(mScrollView, "Boss");
        mPvPWin = UnityHelper.Get<UIExploreRewardRender>(mScrollView, "PvPWin");
        mPvPLost = UnityHelper.Get<UIExploreRewardRender>(mScrollView, "PvPLost");

        UIButton ReportButton = UnityHelper.GetButton(this.transform, "Report");
        UIButton BackButton = UnityHelper.GetButton(this.transform, "Back");
        UIButton CloseButton = UnityHelper.GetButton(this.transform, "Close");
        EventDelegate.Add(ReportButton.onClick, OnClickReport);
        EventDelegate.Add(BackButton.onClick, OnClickClose);
        EventDelegate.Add(CloseButton.onClick, OnClickClose);

        base.Start();
    }

    protected override void CommitData()
    {
        ExploreTotalValue value = mData as ExploreTotalValue;
        if (value != null)
        {
            // The scroll view is reset first so the newly bound lists are shown from the top.
            mScrollView.ResetPosition();

            mCommon.Data = value.commonlist;
            mBoss.Data = value.bosslist;
            mPvPWin.Data = value.pvplist;
            mPvPLost.Data = value.pvplist;
            Layout();
        }
    }

    void Layout()
    {
        // The positions below depend on this height, so Layout reschedules itself every 0.1 s
        // while it is still 0.
        int commonHeight = mCommon.height;
        if (commonHeight == 0)
        {
            UIDelayCall.Begin(this.gameObject, 0.1f, Layout);
            return;
        }

        // Each panel sits 10 units below the bottom of the one above. If common is at y=0 with
        // height 200, boss goes to y=-210; with a boss height of 150, PvPWin then goes to -370.
        Vector3 pos = mBoss.transform.localPosition;
        pos.y = mCommon.transform.localPosition.y - mCommon.height - 10;
        mBoss.transform.localPosition = pos;

        pos = mPvPWin.transform.localPosition;
        pos.y = mBoss.transform.localPosition.y - mBoss.height - 10;
        mPvPWin.transform.localPosition = pos;

        pos = mPvPLost.transform.localPosition;
        pos.y = mPvPWin.transform.localPosition.y - mPvPWin.height - 10;
        mPvPLost.transform.localPosition = pos;
    }

    private void OnClickReport()
    {
        // The panel hides itself first and then notifies any listener.
        this.OnClickClose();
        if(onTrigger != null)
        {
            onTrigger("ClickReport", null);
        }
    }

    private void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
