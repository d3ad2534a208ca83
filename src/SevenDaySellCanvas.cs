/*
 * Shows the half-price sale item and its buy button. CommitData reads each task's XmlSell entry
 * and sets the item id, button state, reward icon, prices and remaining-count text from it. With
 * several tasks the last one's values remain on screen, while mRewards gathers the rewards of all
 * of them. A buy click fires ClickBuySell with the item id, and after a successful purchase
 * OnCreateRewardPopup shows mRewards, disables the button and lowers the remaining count locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SevenDaySellCanvas : UIScriptBehaviour
{
    private UIGoodsItemRenderer mItemRenderer;
    private UILabel mLblPrice,mLblPriceHalf;

    private UILabel mLblDesc;
    private UIButton mBtnBuy;

    private int mItemId;
    private List<ResourceValue> mRewards;
    private int mSellNum;
    private int mNum;

    protected override void Start()
    {
        mLblPrice = UnityHelper.GetLabel(transform, "LabelPrice/Sprite/Label");
        mLblPrice.text = string.Empty;
        mLblPrice.MakePixelPerfect();

        mLblPriceHalf = UnityHelper.GetLabel(transform, "LabelPriceHalf/Sprite/Label");
        mLblPriceHalf.text = string.Empty;
        mLblPriceHalf.MakePixelPerfect();

        mLblDesc = UnityHelper.GetLabel(transform, "LabelDesc");
        mLblDesc.text = string.Empty;
        mLblDesc.MakePixelPerfect();

        mBtnBuy = UnityHelper.GetButton(transform, "BtnBuy");
        EventDelegate.Add(mBtnBuy.onClick, OnClickBuy);

        GameObject prefab = AssetManager.LoadAtControls("GoodsItemRenderer");
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        mItemRenderer = go.GetComponent<UIGoodsItemRenderer>();

        UISprite sprite = UnityHelper.GetSprite(transform, "Sprite/Sprite");
        // Sized like the list canvas clip region: the screen height minus 530.
        sprite.height = (int)Config.RealHeight - 120 - 50 - 360;
        base.Start();
    }
    
    private void OnClickBuy()
    {
        if (onTrigger != null)
        {
            onTrigger("ClickBuySell", mItemId);
        }
    }
   
    public void OnCreateRewardPopup()
    {
        RewardPopup.Show(mRewards);
        mBtnBuy.isEnabled = false;
        // Counts this purchase locally; with 40 of 100 already sold it becomes 41 and the text
        // shows 59 remaining.
        mNum ++;
        mLblDesc.text = "Limited to the first" + mSellNum + "players to buy（Remaining" + (mSellNum - mNum) + " left）";
        mLblDesc.MakePixelPerfect();
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            SevenDayInfoVO info = (SevenDayInfoVO)mData;
            mRewards = new List<ResourceValue>();
            for (int i = 0; i < info.info.Count; i++){
                mItemId = info.info[i].id;
                // finish 1 enables buying, 0 and 2 disable it, and any other value leaves the
                // button as it was.
                switch (info.info[i].finish)
                {
                    case 2:
                        mBtnBuy.isEnabled = false;
                        break;
                    case 1:
                        mBtnBuy.isEnabled = true;
                        break;
                    case 0:
                        mBtnBuy.isEnabled = false;
                        break;
                }
                XmlSell xmlSell = XmlModel.Get<XmlSell>(info.info[i].id);
                // sell_rewards uses the same 'bid,id,num|...' form as the list canvas; the
                // renderer ends up showing the last entry.
                string[] rewardList = xmlSell.sell_rewards.Split('|');
                for (int j = 0; j < rewardList.Length; j++)
                {
                    string[] temp = rewardList[j].Split(',');
                    ResourceValue rv = new ResourceValue();
                    rv.bid = int.Parse(temp[0]);
                    rv.id = int.Parse(temp[1]);
                    rv.num = int.Parse(temp[2]);
                    mItemRenderer.Data = rv.ToValueByBID();
                    mRewards.Add(rv);
                }
                
                mLblPrice.text = xmlSell.price.ToString();
                mLblPrice.MakePixelPerfect();
                mLblPriceHalf.text = xmlSell.half_price.ToString();
                mLblPriceHalf.MakePixelPerfect();
                mSellNum = xmlSell.sell_sum;
                // num is the count already sold, so with sell_sum 100 and num 40 the text shows 60
                // remaining.
                mNum = info.info[i].num;
                mLblDesc.text = "Limited to the first" + mSellNum + "players to buy（Remaining" + (mSellNum - mNum) + " left）";
                mLblDesc.MakePixelPerfect();
            }
        }
    }
}
