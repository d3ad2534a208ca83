/*
 * Shows the seven-day reward list for the login-gift and target views and reports reward clicks
 * upward. CommitData turns the SevenDayInfoVO into one row per task and keeps, in mRewards, a
 * reward list at the same index as each row. A row click stores that row's id and rewards, then
 * fires ClickReward with the id through onTrigger. After the controller's award request succeeds,
 * it calls OnCreateRewardPopup, which shows the stored rewards and sets that row's flag to 2.
 * OnCreateRewardPopup therefore relies on an earlier click having set mId and mReward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SevenDayCanvas : UIScriptBehaviour
{
    private UIPanel mPnl;
    private UIListContent mListContent;
    private ListCollection mListCollection;
    private int mId;
    /// <summary>
    /// Reward lists kept parallel to the rows in mListCollection; a row's index value selects its
    /// entry here.
    /// </summary>
    private List<List<ResourceValue>> mRewards;
    private List<ResourceValue> mReward;

    protected override void Start()
    {
        mPnl = UnityHelper.Get<UIPanel>(transform, "ScrollView");
        Vector4 tempVector4 = mPnl.baseClipRegion;
        // The clip height is the screen height minus 530, and y is set to minus half of it; for a
        // height of 1280 this gives w 750 and y -375.
        tempVector4.w = Config.RealHeight - 120 - 50 - 360;
        tempVector4.y = -tempVector4.w / 2;
        mPnl.baseClipRegion = tempVector4;

        mListContent = mPnl.GetComponentInChildren<UIListContent>();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("AccPayGiftItemRenderer", "AccPay");
        mListContent.itemSize = 200;
        mListContent.childrenCount = 6;
        mListContent.eventHandler = OnClick;

        mListCollection = new ListCollection();

        base.Start();
    }

    private void OnClick(string type, System.Object data)
    {
        if (type == "clickReward")
        {
            if (onTrigger != null)
            {
                ASObject asData = (ASObject)data;
                mId = (int)asData["id"];
                mReward = mRewards[(int)asData["index"]];
                onTrigger("ClickReward", mId);
            }
        }
    }
    
    public void OnCreateRewardPopup()
    {
        RewardPopup.Show(mReward);
        for (int i=0;i<mListCollection.Count;i++)
        {
            ASObject asData = (ASObject)mListCollection[i];
            if ((int)asData["id"] == mId)
            {
                asData["flag"] = 2;
                mListContent.DataProvider.UpdateItem(asData);
            }
        }
    }
        
    protected override void CommitData()
    {
        // Both mRewards and mListCollection are rebuilt from scratch so that row indexes and
        // reward indexes stay aligned.
        if (mData != null)
        {
            mRewards = new List<List<ResourceValue>>();
            mListCollection.Clear();
            SevenDayInfoVO info = (SevenDayInfoVO)mData;
            for (int i = 0; i < info.info.Count; i++)
            {
                ASObject asData = new ASObject();
                asData["index"] = i;

                string desc = string.Empty;
                string rewards = string.Empty;
                string color = string.Empty;
                
                // Type 1 reads a login gift entry: with no top-up threshold the row only asks for
                // a login, otherwise it shows top-up progress.
                if (info.type == 1)
                {
                    XmlLoginGift xmlGift = XmlModel.Get<XmlLoginGift>(info.info[i].id);
                    if (xmlGift.total_recharge == 0)
                    {
                        desc = "[00ff00]Log in today to receive";
                        rewards = xmlGift.up_rewards;
                    }
                    else
                    {
                        // The color code goes in front of the progress text and turns it red while
                        // num is below the threshold; with num 3 and a threshold of 5 the text
                        // ends in '5[ff0000] (3/5)'.
                        if (info.info[i].num < xmlGift.total_recharge)
                        {
                            color = "[ff0000]";
                        }
                        // These three platform targets show the amount with a dollar sign; all
                        // others use the Yuan wording.
                        if (Config.Target == PlatformTarget.Bralalix ||  
                            Config.Target == PlatformTarget.BralalixIos||
                            Config.Target == PlatformTarget.BralalixMD)
                        {
                            desc = "[00ff00]Total Top-up$" + xmlGift.total_recharge + color + " (" + info.info[i].num + "/" + xmlGift.total_recharge + ")";
			            }
			            else
                        {
                            desc = "[00ff00]Total Top-up" + xmlGift.total_recharge + "Yuan" + color + " (" + info.info[i].num + "/" + xmlGift.total_recharge + ")";
                        }
                        rewards = xmlGift.recharge_rewards;
                    }
                }
                // Type 2 picks a label from reach_target 1 to 7; any other value leaves the label
                // empty, so only the threshold and progress are shown.
                if (info.type == 2)
                {
                    XmlTarget xmlTarget = XmlModel.Get<XmlTarget>(info.info[i].id);
                    if (xmlTarget.reach_target == 1)
                    {
                        desc = "[00ff00]reach Lv.";
                    }
                    if (xmlTarget.reach_target == 2)
                    {
                        desc = "[00ff00]The highest Power reaches";
                    }
                    if (xmlTarget.reach_target == 3)
                    {
                        desc = "[00ff00]Treasure Hunt attempts reach";
                    }
                    if (xmlTarget.reach_target == 4)
                    {
                        desc = "[00ff00]Use Infinite Spell Power attempts reach";
                    }
                    if (xmlTarget.reach_target == 5)
                    {
                        desc = "[00ff00]The number of opened Gold Chests reaches";
                    }
                    if (xmlTarget.reach_target == 6)
                    {
                        desc = "[00ff00]own5-Star heroes reaches";
                    }
                    if (xmlTarget.reach_target == 7)
                    {
                        desc = "[00ff00]VIPreach Lv.";
                    }
                    if (info.info[i].num < xmlTarget.reach_times)
                    {
                        color = "[ff0000]";
                    }
                    desc = desc + xmlTarget.reach_times + color + " (" + info.info[i].num + "/" + xmlTarget.reach_times + ")";
                    rewards = xmlTarget.reach_ac_rewards;
                }
    
                // rewards holds entries separated by '|', each written as 'bid,id,num';
                // '1,2,3|4,5,6' yields two ResourceValues, and each field goes through int.Parse,
                // so a missing field or a non-number throws.
                string[] rewardList = rewards.Split('|');
                ArrayList tempList = new ArrayList();
                List<ResourceValue> tempRes = new List<ResourceValue>();
                for (int j = 0; j < rewardList.Length;j++)
                {
                    string[] temp = rewardList[j].Split(',');
                    ResourceValue rv = new ResourceValue();
                    rv.bid = int.Parse(temp[0]);
                    rv.id = int.Parse(temp[1]);
                    rv.num = int.Parse(temp[2]);
                    // The list row gets the converted display value, while mRewards keeps the raw
                    // ResourceValue for the popup.
                    tempList.Add(rv.ToValueByBID());
                    tempRes.Add(rv);
                }


                asData["id"] = info.info[i].id;
                asData["round"] = desc;
                asData["rewardList"] = tempList;
                // flag carries the server's finish state as it arrives.
                asData["flag"] = info.info[i].finish;
                mListCollection.Add(asData);
                mRewards.Add(tempRes);
            }

            // Hands the finished collection to the list for display.
            mListContent.DataProvider = mListCollection;
        }
    }
}
