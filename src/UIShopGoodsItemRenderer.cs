/*
 * Renders one shop goods slot from a ShopGoodsValue whose shopid selects an XmlItemShop row.
 * CommitData writes the description and computes the price. That price is fixed, or, when
 * need_cost_change starts with 1, it rises with purchase count up to a cap. CommitData then builds
 * the displayed resource from goods_show and shows the remaining daily purchases when a daily
 * limit exists. OnBuy checks that limit again before raising the buy event.
 */
using UnityEngine;

public class UIShopGoodsItemRenderer : UIItemRenderer
{
    private UIButton mBuyBtn;
    private UIGoodsItemRenderer mGoods;
    private UILabel mAlsoLabel;
    private UILabel mGoodsInfoLabel;
    private UILabel mGoldNum;
    
    protected override void Start()
    {
        mBuyBtn = UnityHelper.GetButton(transform, "BuyBtn");
        mGoods = UnityHelper.Get<UIGoodsItemRenderer>(transform, "GoodsItemRenderer");
        mAlsoLabel = UnityHelper.GetLabel(transform, "Canvas/AlsoLabel");
        mGoodsInfoLabel = UnityHelper.GetLabel(transform, "Canvas/GoodsInfoLabel");
        UILabel mPrice = UnityHelper.GetLabel(transform, "JiaGeLabel");
        mPrice.text = "Price:"; //价格
        // GoldNum is a child of the price label, not of the renderer root.
        mGoldNum = UnityHelper.GetLabel(mPrice, "GoldNum");

        EventDelegate.Add(mBuyBtn.onClick, OnBuy);
        
        base.Start();
    }
    
    protected override void CommitData()
    {
        if (mData != null)
        {
            ShopGoodsValue mShopGoodsValue = mData as ShopGoodsValue;
            XmlItemShop mItemShop = XmlModel.Get<XmlItemShop>(mShopGoodsValue.shopid);
            
            mGoodsInfoLabel.text = "[883600]" + mItemShop.desc + "[-]";
            // need_cost_change holds three fields: mode, step per purchase, and maximum price.
            string[] price = mItemShop.need_cost_change.Split(',');

            //价格
            if (int.Parse(price[0]) == 1)
            {   
                // For example, gold_cost 20, proc_count 3 and step 10 give 50. With a cap of 40,
                // the label shows the cap text "40".
                int p = mItemShop.gold_cost + mShopGoodsValue.proc_count * int.Parse(price[1]);
                mGoldNum.text = p > int.Parse(price[2]) ? price[2] : p.ToString();
                
            }
            else
            {
                mGoldNum.text = mItemShop.gold_cost.ToString();
            }

            ResourceValue mResource = new ResourceValue();
            // goods_show holds a type code and an id, using the same type codes as pack contents.
            string[] m = mItemShop.goods_show.Split(',');
            mResource.id = int.Parse((m[1]));
            switch (int.Parse(m[0]))
            {
                //装备 武器
                case 1:
                    mResource.ctype = "item";

                    break;
                //装备碎片 武器碎片
                case 2:
                    mResource.ctype = "item_freagment";
                    break;
                //宝物
                case 3:
                    mResource.ctype = "treasure";
                    break;
                //宝物碎片
                case 4:
                    mResource.ctype = "treasure_freagment";
                    break;
                //时装
                case 5:
                    mResource.ctype = "dress";
                    break;
                //其他 道具
                case 6:
                    mResource.ctype = "item_consume";
                    break;
                //武将 武将
                case 7:
                    mResource.ctype = "hero";
                    break;
                //武将碎片 武将碎片
                case 8:
                    mResource.ctype = "hero_fragment";
                    break;
                //资源 资源
                case 9:
                    mResource.ctype = "resource";
                    break;
            }
            
            // An unknown type code leaves ctype unset, but the resource is still shown.
            mGoods.Data = mResource.ToValue();

            // A times_limit_every of zero or less means no daily limit, so the remaining-count
            // text is cleared.
            if (mItemShop.times_limit_every > 0)
            {
                mAlsoLabel.text = "(Today still can buy" + mShopGoodsValue.bproc + ")";
            }
            else
            {
                mAlsoLabel.text = string.Empty;
            }
                
        }
    }
    
    private void OnBuy()
    {
        AudioManager.PlayButtonSound();
        
        ShopGoodsValue mShopGoodsValue = mData as ShopGoodsValue;
        XmlItemShop mItemShop = XmlModel.Get<XmlItemShop>(mShopGoodsValue.shopid);
        // When a limit exists and no purchases remain, the player gets an alert and no buy event
        // is raised.
        if (mItemShop.times_limit_every > 0 && mShopGoodsValue.bproc <= 0)
        {
            LabelAlert.Show("No more purchase attempts left.", null);    
            return;
        }
        
        eventHandler.Invoke("Buy_goods", mData);
    }
}
