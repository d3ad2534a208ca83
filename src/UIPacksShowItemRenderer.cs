/*
 * Shows one entry of a pack's contents. Its data is a comma-separated string of type code, id and
 * count. CommitData turns the type code into a resource type string and, for codes 1 to 7, reads
 * the item's info text from the matching XML table. It then hands the built resource to the nested
 * goods renderer. Start resolves the child widgets that CommitData writes to.
 */
using UnityEngine;

public class UIPacksShowItemRenderer : UIItemRenderer
{
    private UIGoodsItemRenderer mGoods;
    private UILabel mGoodsInfoLabel;
    private UILabel mNumLabel;

    protected override void Start()
    {
        mGoods = UnityHelper.Get<UIGoodsItemRenderer>(transform, "GoodsItemRenderer");
        mGoodsInfoLabel = UnityHelper.GetLabel(transform, "GoodsInfoLabel");
        mNumLabel = UnityHelper.GetLabel(transform, "NumLabel");

        base.Start();
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            string mp = mData as string;
            // At least three fields are required. For example, "7,1001,5" gives a hero with id
            // 1001 and a count of 5.
            string[] m = mp.Split(',');
            ResourceValue resource = new ResourceValue();
            resource.id = int.Parse(m[1]);
            // The count is parsed before display, so "05" shows as 5 and non-numeric text throws
            // instead of being shown.
            mNumLabel.text = "Numbe:" + int.Parse(m[2]);
            switch (int.Parse(m[0]))
            {
                //装备 武器
                case 1:
                    resource.ctype = "item";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlItemArm>(resource.id).info + "[-]";
                    break;
                //装备碎片 武器碎片
                case 2:
                    resource.ctype = "item_freagment";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlItemFragment>(resource.id).info + "[-]";
                    break;
                //宝物
                case 3:
                    resource.ctype = "treasure";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlItemTreasure>(resource.id).info + "[-]";
                    break;
                //宝物碎片
                case 4:
                    resource.ctype = "treasure_freagment";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlItemTreasureFragment>(resource.id).info + "[-]";
                    break;
                //时装
                case 5:
                    resource.ctype = "dress";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlDress>(resource.id).info + "[-]";
                    break;
                //其他 道具
                case 6:
                    resource.ctype = "item_consume";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlItemDirect>(resource.id).info + "[-]";
                    break;
                //武将 武将
                case 7:
                    resource.ctype = "hero";
                    mGoodsInfoLabel.text = "[883600]" + XmlModel.Get<XmlHero>(resource.id).info + "[-]";
                    break;
                //武将碎片 武将碎片
                case 8:
                    resource.ctype = "hero_fragment";
                    break;
                //资源 资源
                case 9:
                    resource.ctype = "resource";
                    break;
            }

            // An unrecognised type code leaves ctype unset, but the resource is still passed on.
            mGoods.Data = resource.ToValue();
        }
    }
}
