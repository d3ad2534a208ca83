/*
 * Builds and runs a reward popup for a luxury draw, filling a description, a claim button and a
 * grid of reward items from a LuxuryDrawVO. Start finds the widgets and wires the close and claim
 * buttons, and CommitData reads mData to fill them. Claiming asks LuxuryDrawModel to send the gift
 * request and then hides the panel, as closing does. Clicking a reward item opens its detail view.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuxuryDrawRewardController : UIScriptBehaviour {

    private UIButton mBtnClose;
    private UIButton mBtnReward;
    private UILabel mLblBtnReward;
    private UIGrid mRewards;
    /// <summary>
    /// Holds the item objects that CommitData spawns into the grid, so the next call can destroy
    /// them before it rebuilds.
    /// </summary>
    private List<GameObject> mGame;
    private UILabel mLblDesc;

    protected override void Start()
    {
        UISprite sp = UnityHelper.GetSprite(transform, "Background");
        // Stretches the background to the screen height given by Config.RealHeight.
        sp.height = (int)Config.RealHeight;

        UILabel lab = UnityHelper.GetLabel(transform, "Canvas/Top/Label");
        lab.text = "Ultimate Reward";
        lab.MakePixelPerfect();

        mBtnClose = UnityHelper.GetButton(transform, "Canvas/BtnClose");
        EventDelegate.Add(mBtnClose.onClick, OnClickClose);

        mBtnReward = UnityHelper.GetButton(transform, "Canvas/BtnReward");
        EventDelegate.Add(mBtnReward.onClick, OnClickReward);
        mRewards = UnityHelper.Get<UIGrid>(transform, "Canvas/RewardPanel/RewardList");
        // CommitData reads these fields, so they must be set before it runs.
        mGame = new List<GameObject>();

        mLblBtnReward = mBtnReward.GetComponentInChildren<UILabel>();

        mLblDesc = UnityHelper.GetLabel(transform, "Canvas/LabelDesc");

        base.Start();
    }

    private void OnClickClose()
    {  
        gameObject.SetActive(false);
    }


    private void OnClickReward()
    {
        LuxuryDrawModel lotteryModel = ModelManager.GetModel<LuxuryDrawModel>();
        lotteryModel.DoLuxuryDrawGiftRequest();
        // The panel hides right after sending the request and does not wait for a reply.
        gameObject.SetActive(false);
    }

    protected override void CommitData()
    {
        base.CommitData();
        if (mData != null)
        {
            LuxuryDrawVO vo = (LuxuryDrawVO)mData;

            mLblDesc.text = "Lucky draw of the day reaches[00ff00]" + vo.scoreMax + "Credits[-]can receive the ultimate reward\nNext day[ffff00]0points[-]Credits will be cleared.";
            mLblDesc.MakePixelPerfect();
            // A levelSpec of 1 marks the reward as taken. Otherwise the button is enabled only
            // once scoreCur reaches scoreMax: 80 of 100 keeps it disabled and white, while 100 of
            // 100 enables it in yellow.
            if (vo.levelSpec == 1)
            {
                mLblBtnReward.text = "Received.";
                mBtnReward.isEnabled = false;
                mLblBtnReward.color = Color.white;
            }
            else
            {
                if (vo.scoreCur < vo.scoreMax)
                {
                    mBtnReward.isEnabled = false;
                    mLblBtnReward.color = Color.white;
                }
                else
                {
                    mBtnReward.isEnabled = true;
                    mLblBtnReward.color = Color.yellow;
                }

                mLblBtnReward.text = "Receive";
            }
            mLblBtnReward.MakePixelPerfect();

            // Destroying the old items stops repeated calls from stacking duplicates in the grid.
            for (int i = 0; i < mGame.Count; ++i)
            {
                Destroy(mGame[i].gameObject);
            }
            mGame.Clear();

            GameObject itemPrefab = AssetManager.LoadAtControls("GoodsItemRenderer");
            if (vo.item_reward != null)
            {
                for (var i = 0; i < vo.item_reward.Count; ++i)
                {
                    GameObject item = Instantiate(itemPrefab) as GameObject;
                    item.transform.parent = mRewards.transform;
                    item.transform.localScale = Vector3.one;
                    UIGoodsItemRenderer renderer = item.GetComponent<UIGoodsItemRenderer>();
                    // Entries with bid 9 get their ctype set to "resource" before conversion, and
                    // this also changes the entry stored in the VO.
                    if (vo.item_reward[i].bid == 9)
                    {
                        vo.item_reward[i].ctype = "resource";
                    }
                    renderer.Data = vo.item_reward[i].ToValue();
                    renderer.eventHandler = OnClickItem;
                    mGame.Add(item);
                }
                // Asks the grid to lay out its new children.
                mRewards.repositionNow = true;
            }
        }
    }

    private void OnClickItem(string type, object data)
    {
        // Only item-click events that carry data open the item view, and all other events are
        // ignored.
        if (type == UIGoodsItemRenderer.ITEM_CLICK)
        {
            if (data != null)
            {
                UIGoodsItemRenderer.ShowItem(data);
            }
        }
    }
}
