/*
 * Runs the Inferno Challenge screen. Start hides the four views, hooks the two buttons, observes
 * the model and sends the open request. Each stage reply (open, add buff or choose) raises
 * HellBattleResult, which fills and shows the win-buff view and shows the start notice only when
 * IsTop. The rank button's reply shows the rank view with the raw response. The reward button
 * shows what the model last stored, without sending a request.
 */
using UnityEngine;

/// <summary>
/// The Inferno Challenge screen: the stage's challenge status, the start notice for yesterday's
/// top 20, yesterday's ranking ("BtnRank") and the stage reward tiers ("BtnReward").
/// </summary>
public class HellBattleController : Controller
{
    private HellBattleModel mModel;
    private HellBattleWinBuffController mWinBuff;
    private HellBattleStartController mStart;
    private HellBattleRankController mRank;
    private HellBattleRewardController mReward;
    private UIListContent mTiers;

    protected override void Start()
    {
        mWinBuff = UnityHelper.Get<HellBattleWinBuffController>(transform, "WinBuff");
        mStart = UnityHelper.Get<HellBattleStartController>(transform, "Start");
        mRank = UnityHelper.Get<HellBattleRankController>(transform, "Rank");
        mReward = UnityHelper.Get<HellBattleRewardController>(transform, "Reward");
        mTiers = UnityHelper.Get<UIListContent>(mReward.transform, "Tiers");
        mTiers.ItemRenderer = AssetManager.LoadAtModule("HellBattleRewardItemRenderer", "HellBattle");
        // The views show once their data has come.
        mWinBuff.gameObject.SetActive(false);
        mStart.gameObject.SetActive(false);
        mRank.gameObject.SetActive(false);
        mReward.gameObject.SetActive(false);

        EventDelegate.Add(UnityHelper.GetButton(transform, "BtnRank").onClick, OnClickRank);
        EventDelegate.Add(UnityHelper.GetButton(transform, "BtnReward").onClick, OnClickReward);

        mModel = ModelManager.GetModel<HellBattleModel>();
        mModel.AddObserver("HellBattleResult", OnHellBattleResult);
        mModel.AddObserver("HellBattleRankResult", OnRankResult);
        mModel.DoOpenRequest();
    }

    protected override void OnDestroy()
    {
        // Null when Start never ran; removing the observers stops the model from calling into this
        // destroyed controller.
        if (mModel != null)
        {
            mModel.RemoveObserver("HellBattleResult", OnHellBattleResult);
            mModel.RemoveObserver("HellBattleRankResult", OnRankResult);
            mModel = null;
        }
    }

    private void OnHellBattleResult(object data)
    {
        mWinBuff.Data = mModel.HellBattleVO;
        mWinBuff.gameObject.SetActive(true);
        // This also runs after add-buff and choose replies, which share the model's stage
        // callback, so the view refreshes after each purchase.
        mStart.gameObject.SetActive(mModel.IsTop);
    }

    private void OnClickRank()
    {
        mModel.DoRankRequest();
    }

    private void OnRankResult(object data)
    {
        // data is the whole rank reply, holding hell_list and self_order, passed on unparsed.
        mRank.Data = data;
        mRank.gameObject.SetActive(true);
    }

    private void OnClickReward()
    {
        mReward.Data = mModel.Reward;
        // The tier list goes straight to mTiers, alongside the whole reward object given to
        // mReward.
        mTiers.DataProvider = new ListCollection(mModel.Reward.reward);
        mReward.gameObject.SetActive(true);
    }
}
