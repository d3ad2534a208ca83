using UnityEngine;

/// <summary>
/// The luxury draw's screen as far as the ultimate reward: "BtnReward" opens the reward popup
/// ("RewardPopup", a LuxuryDrawRewardController) with the day's credits from LuxuryDrawModel.
/// </summary>
public class LuxuryDrawController : Controller
{
    private LuxuryDrawModel mModel;
    private LuxuryDrawRewardController mRewardPopup;

    protected override void Start()
    {
        mRewardPopup = UnityHelper.Get<LuxuryDrawRewardController>(transform, "RewardPopup");
        mRewardPopup.gameObject.SetActive(false);
        EventDelegate.Add(UnityHelper.GetButton(transform, "BtnReward").onClick, OnClickReward);
        mModel = ModelManager.GetModel<LuxuryDrawModel>();
        mModel.AddObserver("LuxuryDrawInfoResult", OnLuxuryDrawInfoResult);
        mModel.DoLuxuryDrawInfoRequest();
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("LuxuryDrawInfoResult", OnLuxuryDrawInfoResult);
            mModel = null;
        }
    }

    private void OnLuxuryDrawInfoResult(object data)
    {
        mRewardPopup.Data = data;
    }

    private void OnClickReward()
    {
        mRewardPopup.gameObject.SetActive(true);
    }
}
