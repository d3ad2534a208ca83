/*
 * Renders one share reward row: a title, a single reward icon, the required count, progress, and
 * either a Get button or a status sprite. CommitData looks up the row's XmlShare entry by sid and
 * colors the progress red below reach_guys and green at or above it. It then lets hget decide
 * which element is shown. Clicking Get plays the button sound and sends GetShareReward with the
 * row data through eventHandler.
 */
using System;
using UnityEngine;

public class UIShareBlissRewardItemRenderer : UIItemRenderer
{
    private UILabel mTitle;
    private UILabel mCondition;
    private UILabel mProgress;
    private UISprite mNoReach;
    private UIButton mGet;

    private UIGoodsItemRenderer itemRenderer;

    protected override void Start()
    {
        mTitle = UnityHelper.GetLabel(transform, "Title");
        mCondition = UnityHelper.GetLabel(transform, "Condition");
        mProgress = UnityHelper.GetLabel(transform, "Progress");
        mNoReach = UnityHelper.GetSprite(transform, "NoReach");
        mGet = UnityHelper.GetButton(transform, "Get");

        GameObject prefab = AssetManager.LoadAtModule("GoodsItemRenderer", "Controls");
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(-200, -47, 0);
        itemRenderer = go.GetComponent<UIGoodsItemRenderer>();
        EventDelegate.Add(mGet.onClick, OnClickGetReward);
        base.Start();
    }

    private void Layout()
    {
        mTitle.text = "loading...";
        mCondition.text = "loading...";
        mProgress.text = "loading...";
    }

    private void OnClickGetReward()
    {
        AudioManager.PlayButtonSound();
        // The controller's Handler reads this type name and sends a reward request for the row's
        // sid.
        eventHandler("GetShareReward", mData);
    }

    void OnClickItem(string type, object data)
    {
        if (type == "clickGoodsItem" && data != null)
        {
            UIGoodsItemRenderer.ShowItem(data);
        }
    }

    protected override void CommitData()
    {
       
        ShareBlissItemValue value = mData as ShareBlissItemValue;
        if (mData != null)
        {
            XmlShare xmlShare = XmlModel.Get<XmlShare>(value.sid);
            
            mTitle.text = xmlShare.reach_desc;

            // reach_rewards holds one reward written as 'bid,id,num'; only its first three fields
            // are read.
            string[] rewardList = xmlShare.reach_rewards.Split(',');

            ResourceValue rv = new ResourceValue();
            rv.bid = int.Parse(rewardList[0]);
            rv.id = int.Parse(rewardList[1]);
            rv.num = int.Parse(rewardList[2]);

            itemRenderer.Data = rv.ToValueByBID();

            itemRenderer.eventHandler = OnClickItem;
            mCondition.text = "[00ff00]" + xmlShare.reach_guys + "[532e2e] to receive";

            // With cur_num 3 and reach_guys 5 the text is '[FF0000]3/5[-]'; reaching the count
            // also shows the Get button.
            if (value.cur_num < xmlShare.reach_guys)
            {
                mProgress.text = "[FF0000]" + value.cur_num + "/" + xmlShare.reach_guys + "[-]";
            }
            else
            {
                mProgress.text ="[00FF00]" + value.cur_num + "/" + xmlShare.reach_guys + "[-]";
                mGet.gameObject.SetActive(true);
                mNoReach.gameObject.SetActive(false);
            }

            // hget overrides the progress-based state: 0 shows the NotReach sprite, 1 shows Get
            // and 2 shows GetBefore; any other value keeps what the progress check set.
            if (value.hget == 0)
            {
                mGet.gameObject.SetActive(false);
                mNoReach.gameObject.SetActive(true);
                mNoReach.spriteName = "NotReach";

            }
            else if (value.hget == 1)
            {
                mGet.gameObject.SetActive(true);
                mNoReach.gameObject.SetActive(false);
            }
            else if (value.hget == 2)
            {
                mGet.gameObject.SetActive(false);
                mNoReach.gameObject.SetActive(true);
                mNoReach.spriteName = "GetBefore";   
            }
            mNoReach.MakePixelPerfect();
        }
    }
}
