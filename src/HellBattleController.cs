using UnityEngine;

/// <summary>
/// The Inferno Challenge screen (module "HellBattle"): asks HellBattleModel for the stage and shows
/// it in the challenge status ("WinBuff"); the start notice ("Start") when the player was in
/// yesterday's top 20; "BtnRank" asks for and opens yesterday's ranking ("Rank"); "BtnReward"
/// opens the stage reward ("Reward") with its star tiers ("Reward/Tiers").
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
        mStart.gameObject.SetActive(mModel.IsTop);
    }

    private void OnClickRank()
    {
        mModel.DoRankRequest();
    }

    private void OnRankResult(object data)
    {
        mRank.Data = data;
        mRank.gameObject.SetActive(true);
    }

    private void OnClickReward()
    {
        mReward.Data = mModel.Reward;
        mTiers.DataProvider = new ListCollection(mModel.Reward.reward);
        mReward.gameObject.SetActive(true);
    }
}
