/*
 * Runs the online reward window: a countdown until the next reward can be claimed, the reward
 * items and a claim button. Start asks the model for the current reward and subscribes to its
 * results. Each list result replaces mData and rebuilds the view through CommitData, and a
 * one-second timer counts the cooldown down and enables the button at zero. Claiming sends the
 * reward id; when the model reports the final claim, the window closes and the city entry is
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using WP;

public class OnlineRewardController : Controller
{
	UIButton mBtnClose;
    UIButton mBtnReward;
    UILabel mLblBtnReward;
    UILabel mLblTime;
    UIGrid mRewards;

    List<GameObject> mGame;
    OnlineRewardModel mOnlineRewardModel;
    OnlineRewardVO mData;

	protected override void Start()
	{
        mOnlineRewardModel = ModelManager.GetModel<OnlineRewardModel>();
        mOnlineRewardModel.DoGetOnlineAwardListRequest();
		mOnlineRewardModel.AddObserver("GetOnlineAwardListResult", OnGetOnlineAwardListResult);
		mOnlineRewardModel.AddObserver("GetOnlineAwardGiveResult", OnGetOnlineAwardGiveResult);

		UISprite bg = UnityHelper.GetSprite(transform , "Background");
		// Stretches the background to the screen's real height.
		bg.height = (int)Config.RealHeight;

		mBtnClose = UnityHelper.GetButton(transform, "Canvas/BtnClose");
		EventDelegate.Add(mBtnClose.onClick, OnClickClose); 

		mBtnReward = UnityHelper.GetButton(transform, "Canvas/BtnReward");
		EventDelegate.Add(mBtnReward.onClick, OnClickReward);

        mRewards = UnityHelper.Get<UIGrid>(transform, "Canvas/RewardPanel/RewardList");

        mGame = new List<GameObject>();

        mLblTime = UnityHelper.GetLabel(transform, "Canvas/TimePanel/LabelTime");

        mLblBtnReward = mBtnReward.GetComponentInChildren<UILabel>();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The timer is held by UpdateManager, so it must be removed here or TimeHandler would keep
		// being called after the window is gone.
		UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
		if (mOnlineRewardModel != null)
		{
			mOnlineRewardModel.RemoveObserver("GetOnlineAwardListResult", OnGetOnlineAwardListResult);
			mOnlineRewardModel.RemoveObserver("GetOnlineAwardGiveResult", OnGetOnlineAwardGiveResult);
			mOnlineRewardModel = null;
		}
	}

	void OnGetOnlineAwardGiveResult(object data)
	{
		OnClickClose();
        CityModel cityModel = ModelManager.GetModel<CityModel>();
		cityModel.UpdateVisible("OnlineReward", false);
	}

	void OnClickClose()
	{
		UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
		Destroy(gameObject);
	}

	void OnClickReward()
	{
		AudioManager.GetInstance().PlaySound("normal_button");

		ASObject obj = new ASObject();
		// Depends on a list result having arrived, since mData is set only in
		// OnGetOnlineAwardListResult.
		obj["id"] = mData.id;
		mOnlineRewardModel.DoGetOnlineAwardGiveRequest(obj);
	}

    void OnGetOnlineAwardListResult(object data)
    {
        mData = (OnlineRewardVO)data;
        CommitData();
    }

    void CommitData()
    {
        if (mData != null)
        {
            // Removes any running timer first so that a repeated list result does not register
            // TimeHandler twice.
            UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
            mLblTime.text = SetLeftTime(mData.reward_cd);
            mLblTime.MakePixelPerfect();
            if (mData.reward_cd > 0)
                UpdateManager.GetInstance().AddTimerHandler(TimeHandler, 1f, -1);
            // Action 0 disables the button and 1 enables it; 2 leaves the button as it was.
            switch (mData.action)
            {
                case 0:
                    mBtnReward.isEnabled = false;
                    mLblBtnReward.color = Color.white;
                    break;
                case 1:
                    mBtnReward.isEnabled = true;
                    mLblBtnReward.color = Color.yellow;
                    break;
                case 2:
                    break;
            }

            // Old reward items are destroyed so that each result shows only its own rewards.
            for (int i = 0; i < mGame.Count; i++)
            {
                Destroy(mGame[i].gameObject); ;
            }
            mGame.Clear();

            GameObject prefab = AssetManager.LoadAtControls("GoodsItemRenderer");
            for (int i = 0; i < mData.online_award.Count; i++)
            {
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.transform.parent = mRewards.transform;
                obj.transform.localScale = Vector3.one;
                UIGoodsItemRenderer goods = obj.GetComponent<UIGoodsItemRenderer>();
                // Awards with bid 9 get ctype "resource" before conversion, which also changes the
                // stored award object.
                if (mData.online_award[i].bid == 9)
                {
                    mData.online_award[i].ctype = "resource";
                }
                goods.Data = mData.online_award[i].ToValue();
                goods.eventHandler = OnClickItem;
                mGame.Add(obj);
            }
            // Makes the grid lay out the newly added children.
            mRewards.repositionNow = true;

        }
    }

    void TimeHandler()
    {
        // Decrements the field on the result object in place; at zero the button is enabled
        // regardless of the action value.
        mData.reward_cd--;
        mLblTime.text = SetLeftTime(mData.reward_cd);   
        mLblTime.MakePixelPerfect();
        if (mData.reward_cd <= 0)
        {
            mBtnReward.isEnabled = true;
            mLblBtnReward.color = Color.yellow;
            UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
        }
    }
    private string SetLeftTime(int time)
    {
        // Example: 3725 seconds give 1, 2 and 5, shown as "01:02:05"; hours are not wrapped, so
        // 90000 seconds show "25:00:00".
        int hour = time / 3600;
        int min = (time / 60) % 60;
        int sec = time % 60;
        string leftTime = string.Empty;
        if (hour < 10)
        {
            leftTime += "0";
        }
        leftTime += hour + ":";
        if (min < 10)
        {
            leftTime += "0";
        }
        leftTime += min + ":";
        if (sec < 10)
        {
            leftTime += "0";
        }
        leftTime += sec;
        return leftTime;
    }

    void OnClickItem(string type, object data)
    {
        if (type == "clickGoodsItem")
        {
            if (data != null)
            {
                UIGoodsItemRenderer.ShowItem(data);
            }

        }
    }

}
