/*
 * One goods row in the sundries shop: a price icon under PriceBg, a remaining/total attempts text,
 * a grid of reward icons and a buy button. CommitData disables the button when no attempts remain
 * and reuses reward icons across rows of different sizes. The buy button raises BUY_SHOP_GOODS
 * with the row's SundriesShopItemValue, which the shop controller passes to the model. Clicking a
 * reward icon calls UIGoodsItemRenderer.ShowItem with its data.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISundriesShopGoodItemRenderer : UIItemRenderer
{
    #region 字段
    private UISprite mPriceBg;
    private UILabel mTimes;
    private UIButton mChange;
    private UIGrid mItemGrid;
    private UIDragScrollView mDrag;
    private ListCollection mGoodsListCollection;
    private UIGoodsItemRenderer mUIGoodsItemRenderer;
    private List<GameObject> mGame;
    #endregion
    #region 方法
    protected override void Start()
    {
        InitView();
        InitEvent();
        base.Start();
    }

    private void InitView()
    {
        mPriceBg = UnityHelper.GetSprite(this.transform, "PriceBg");
        mTimes = UnityHelper.GetLabel(this.transform, "Times");
        mChange = UnityHelper.GetButton(this.transform, "Change");
        GameObject unit = AssetManager.LoadAtModule("GoodsItemRenderer", "Controls");
        // A single price icon is made once per row and reused on every commit, offset 13 up from
        // PriceBg.
        GameObject goodsItemRenderer =Instantiate(unit) as GameObject;
        goodsItemRenderer.transform.parent = mPriceBg.transform;
        goodsItemRenderer.transform.localScale = Vector3.one;
        goodsItemRenderer.transform.localPosition = new Vector3(0, 13, 0);
        mUIGoodsItemRenderer = goodsItemRenderer.GetComponent<UIGoodsItemRenderer>();
        mItemGrid = UnityHelper.Get<UIGrid>(this.transform, "GoodsBg/RewardList");
        // The row's own drag component; its scrollView is handed to every reward icon so that
        // drags over the icons scroll the list.
        mDrag = this.transform.GetComponent<UIDragScrollView>();
        mGame = new List<GameObject>();
    }

    private void InitEvent()
    {
        EventDelegate.Add(mChange.onClick, OnClickChange);
    }

    private void OnClickChange()
    {
        AudioManager.PlayButtonSound();
        // eventHandler is called without a null check, so the row needs one set before the button
        // is clicked.
        eventHandler(SundriesShopType.BUY_SHOP_GOODS, mData);
    }

    private void OnClickItem(string type, object data)
    {
        if (type == "clickGoodsItem" && data != null)
        {
                UIGoodsItemRenderer.ShowItem(data);
        }
    }

    private ListCollection GetGoodsListCollection(List<ResourceValue> listInfo)
    {
        if (mGoodsListCollection != null)
        {
            mGoodsListCollection.Clear();
            mGoodsListCollection = null;
        }
        mGoodsListCollection = new ListCollection();
        for (int i = 0; i < listInfo.Count; i++)
        {
            mGoodsListCollection.Add(listInfo[i].ToValue() as object);
        }
        return mGoodsListCollection;
    }
    protected override void CommitData()
    {
        SundriesShopItemValue value = (SundriesShopItemValue)mData;
        if (value != null)
        {
            if (value.hnum<=0)
            {
                mChange.isEnabled = false;
            }
            else
            {
                mChange.isEnabled = true;
            }
            // The price is shown as a resource item whose count is the row's gold.
            ResourceValue goldValue=new ResourceValue();
            goldValue.ctype = "resource";
            goldValue.id = 99902;
            goldValue.num = value.gold;
            mUIGoodsItemRenderer.Data = goldValue.ToValue() ;
            mTimes.text = "[00FF00]Remaining attempts:[-]\n[FFFFFF]" + value.hnum+"/"+value.pnum;
            GameObject itemUnit = AssetManager.LoadAtControls("GoodsItemRenderer");
            // Creates only the icons the pool lacks, e.g. a pool of one and three rewards adds
            // two. Each new icon gets a drag-forwarding component and a 110 by 110 collider.
            for (int i = mGame.Count; i < value.list.Count; i++)
            {
                GameObject goods = Instantiate(itemUnit) as GameObject;
                goods.transform.parent = mItemGrid.transform;
                goods.transform.localScale = Vector3.one;
                UIDragScrollView drag = goods.AddComponent<UIDragScrollView>();
                drag.scrollView = mDrag.scrollView;
                UIGoodsItemRenderer renderer = goods.GetComponent<UIGoodsItemRenderer>();
                goods.GetComponent<BoxCollider>().size=new Vector2(110,110);
                //渲染子级数据
                renderer.Data = value.list[i].ToValue();
                renderer.eventHandler = OnClickItem;
                mGame.Add(goods);
            }

            // Shows the first list.Count icons with fresh data and hides the rest, e.g. a pool of
            // four and two rewards hides the last two. Reposition then lays out the visible icons.
            for (int i=0;i<mGame.Count;i++)
            {
                mGame[i].gameObject.SetActive(i < value.list.Count);
                if (i< value.list.Count )
                {
                    mGame[i].GetComponent<UIGoodsItemRenderer>().Data = value.list[i].ToValue();
                }
             }

            mItemGrid.Reposition();
        }
    }
    #endregion
}
