/*
 * Renders a VIP pack offer from a ShopPacksValue. It shows a title and description, either an
 * original and current price pair or a Free tag, the pack icon, and a buy button that becomes a
 * disabled "Bought" state once isBuy is 1. Tapping buy raises Buy_packs with a level derived from
 * the item id. Tapping the icon raises Open_packs_show with the item.
 */
using UnityEngine;

public class UIShopPacksItemRenderer : UIItemRenderer
{
    private UIButton mBuyBtn;
    private UIButton mHeroBtn;
    private UILabel mBuyBtnLabel;

    private UIGoodsItemRenderer mGoods;
    private UILabel mGoodsInfoLabel;

    private UILabel mVipLabel;

    private UISprite mYuanLabel;
    private UILabel mYuanGoldNum;
    private UISprite mLine;

    private UISprite mXianLabel;
    private UILabel mXianGoldNum;
    private UILabel mFreeLabel;

    protected override void Start()
    {
        mBuyBtn = UnityHelper.GetButton(transform, "BuyBtn");
        mBuyBtnLabel = UnityHelper.GetLabel(mBuyBtn, "Label");
        mBuyBtnLabel.text = "Buy"; //购买

        mGoods = UnityHelper.Get<UIGoodsItemRenderer>(transform, "GoodsItemRenderer");
        // The icon's button is the UIButton on the goods renderer's own object.
        mHeroBtn = mGoods.transform.GetComponent<UIButton>();
        mGoodsInfoLabel = UnityHelper.GetLabel(transform, "Canvas/GoodsInfoLabel");
        mVipLabel = UnityHelper.GetLabel(transform, "Title/Label");
        mYuanLabel = UnityHelper.GetSprite(transform, "YuanJiaLabel");
        mYuanGoldNum = UnityHelper.GetLabel(transform, "YuanJiaLabel/GoldNum");
        mLine = UnityHelper.GetSprite(transform, "YuanJiaLabel/Line");

        mXianLabel = UnityHelper.GetSprite(transform, "XianJiaLabel");
        mXianGoldNum = UnityHelper.GetLabel(transform, "XianJiaLabel/GoldNum");

        mFreeLabel = UnityHelper.GetLabel(transform, "FreeLabel");
        mFreeLabel.text = "Free"; //免费
        EventDelegate.Add(mBuyBtn.onClick, OnBuy);
        EventDelegate.Add(mHeroBtn.onClick, OnHero);

        base.Start();
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            ShopPacksValue mShopPack = mData as ShopPacksValue;
            mVipLabel.text = mShopPack.item.name;
            mGoodsInfoLabel.text = "[883600]" + mShopPack.item.desc + "[-]";

            // A positive gold_cost shows gold_cost_ex as the original price and gold_cost as the
            // current price. Otherwise only the Free tag appears.
            if (mShopPack.item.gold_cost > 0)
            {
                mYuanLabel.gameObject.SetActive(true);
                mXianLabel.gameObject.SetActive(true);
                mFreeLabel.gameObject.SetActive(false);
                mYuanGoldNum.text = mShopPack.item.gold_cost_ex.ToString();
                mXianGoldNum.text = mShopPack.item.gold_cost.ToString();
                // The strike line spans from its parent's origin to the end of the price label.
                // For example, a label at x 40 with width 60 gives a width of 100.
                mLine.width = (int)mYuanGoldNum.transform.localPosition.x +mYuanGoldNum.width;

            }
            else
            {
                mYuanLabel.gameObject.SetActive(false);
                mXianLabel.gameObject.SetActive(false);
                mFreeLabel.gameObject.SetActive(true);
            }
           

            

            ResourceValue mResource = new ResourceValue();
            string[] m = mShopPack.item.goods_show.Split(',');
            // Only the id from goods_show is used. The type is always item_consume, whatever the
            // first field says.
            mResource.id = int.Parse((m[1]));
            mResource.ctype = "item_consume";

            mGoods.Data = mResource.ToValue();
            // The button is explicitly re-enabled in the other branch, so a reused renderer does
            // not stay in the bought state.
            if (mShopPack.isBuy == 1)
            {
                mBuyBtn.isEnabled = false;
                mBuyBtnLabel.text = "Bought"; //已购
            }
            else
            {
                mBuyBtn.isEnabled = true;
                mBuyBtnLabel.text = "Buy"; //购买
            }
        }
    }

    private void OnBuy()
    {
        AudioManager.PlayButtonSound();
        ShopPacksValue mShopPack = mData as ShopPacksValue;
        ASObject ss = new ASObject();
        // The level sent is the item id minus 3301. For example, id 3305 sends 4.
        ss["buyVipLv"] = mShopPack.item.id - 3301;
        eventHandler.Invoke("Buy_packs", ss);
    }

    private void OnHero()
    {
        ShopPacksValue mShopPack = mData as ShopPacksValue;
        eventHandler.Invoke("Open_packs_show", mShopPack.item);
    }
}
