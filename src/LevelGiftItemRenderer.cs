/*
 * Renders one row of a gift list. It fills the title, shows one goods icon for each reward, and
 * sets the claim button from the row's flag. Start finds the child widgets before the base start
 * runs. Icons are made from the GoodsItemRenderer template under the grid and kept in mGame when
 * the row's data changes. Clicking an icon shows that item's details. Clicking the button passes
 * the whole row up to the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of a gift list: Data is an ASObject with "round", "rewardList" and "flag" (1 received,
/// 2 claimable); the button hands the row to the list as "clickReward".
/// </summary>
public class LevelGiftItemRenderer : UIItemRenderer
{
    protected UILabel mLblTittle;
    protected UIGrid mItemGrid;
    protected UIButton mBtnReward;
    protected UILabel mLblBtn;
    protected List<GameObject> mGame = new List<GameObject>();

    protected override void Start()
    {
        // The widgets are looked up first, so they exist by the time the base start runs.
        InitView(transform);
        base.Start();
    }

    protected void InitView(Transform root)
    {
        mLblTittle = UnityHelper.GetLabel(root, "Tittle");
        mItemGrid = UnityHelper.Get<UIGrid>(root, "ItemGrid");
        mBtnReward = UnityHelper.GetButton(root, "BtnReward");
        mLblBtn = UnityHelper.GetLabel(mBtnReward, "Label");
        EventDelegate.Add(mBtnReward.onClick, OnClickReward);
    }

    protected virtual void OnClickReward()
    {
        eventHandler("clickReward", mData);
        AudioManager.GetInstance().PlaySound("normal_button");
    }

    protected void OnClickItem(string type, object data)
    {
        // Only the goods item's own click event that carries data opens the detail popup.
        if (type == UIGoodsItemRenderer.ITEM_CLICK && data != null)
        {
            UIGoodsItemRenderer.ShowItem(data);
        }
    }

    protected override void CommitData()
    {
        if (mData == null)
        {
            return;
        }
        ASObject row = (ASObject)mData;
        mLblTittle.text = (string)row["round"];
        ArrayList rewardList = (ArrayList)row["rewardList"];
        GameObject template = AssetManager.LoadAtControls("GoodsItemRenderer");
        // Icons are kept and reused: only the ones past the list's length are added or hidden.
        for (int i = mGame.Count; i < rewardList.Count; ++i)
        {
            GameObject item = (GameObject)GameObject.Instantiate(template);
            item.transform.parent = mItemGrid.transform;
            item.transform.localScale = Vector3.one;
            item.GetComponent<UIGoodsItemRenderer>().eventHandler = OnClickItem;
            mGame.Add(item);
        }
        for (int i = 0; i < mGame.Count; ++i)
        {
            // Icons past this row's reward count are hidden, not destroyed. For example, with 5
            // icons kept and 3 rewards, icons 0 to 2 are shown and given data, and icons 3 and 4
            // are hidden.
            mGame[i].SetActive(i < rewardList.Count);
            if (i < rewardList.Count)
            {
                mGame[i].GetComponent<UIGoodsItemRenderer>().Data = rewardList[i];
            }
        }
        // The grid is laid out again because the set of shown icons may have changed.
        mItemGrid.Reposition();
        int flag = (int)row["flag"];
        // Only flag 2 enables the button. Flag 1 shows a disabled "Received." and any other flag
        // shows a disabled "Receive".
        mBtnReward.isEnabled = flag == 2;
        mLblBtn.text = flag == 1 ? "Received." : "Receive";
    }
}
