/*
 * Shows one equipment fragment stack in a sell list and keeps its tick in the data. CommitData
 * copies fragment.priceValue onto the toggle and fills icon, colour, frame, name, count and unit
 * sell price from XmlItemFragment. Each toggle change writes the tick back to priceValue and sends
 * the owner a SellItemValue for the whole stack.
 */
using UnityEngine;

// 装备碎片出售条目: ticking reports a SellItemValue for the whole stack to the owner as "Click_check".
public class UIEquipFragmentSellItemRenderer : UIItemRenderer
{
    private UISprite mColor;                            //颜色
    private UISprite mBorder;                           //边框
    private UISprite mIcon;                             //图片
    private UILabel mName;                              //名字
    private UILabel mNum;                               //数量
    private UIToggle mCheckToggle;                      //多选框
    private UILabel mCheckLabel;                        //单价

    protected override void Start()
    {
        mColor = UnityHelper.GetSprite(transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(transform, "Item/Icon");
        mName = UnityHelper.Get<UILabel>(transform, "Name");
        mNum = UnityHelper.Get<UILabel>(transform, "Num");
        mCheckToggle = UnityHelper.Get<UIToggle>(transform, "CheckToggle");
        mCheckLabel = mCheckToggle.GetComponentInChildren<UILabel>();

        // The toggle raises onChange when its state changes, which includes CommitData setting it,
        // so refilling a row with a different tick reports "Click_check" again.
        EventDelegate.Add(mCheckToggle.onChange, OnCheckChange);

        base.Start();
    }

    private void OnCheckChange()
    {
        CopyEquipFragmentValue fragment = mData as CopyEquipFragmentValue;
        XmlItemFragment xmlItem = XmlModel.Get<XmlItemFragment>(fragment.item_id);
        SellItemValue value = new SellItemValue();
        // Stored on the fragment so the tick survives the row being refilled or recreated;
        // CommitData restores it from here.
        fragment.priceValue = mCheckToggle.value;
        value.value = mCheckToggle.value;
        // etid identifies the stack. num is the whole stack, and sell_num is the per-unit price
        // also shown on the toggle label.
        value.itid = fragment.etid;
        value.num = fragment.num;
        value.sellPrice = xmlItem.sell_num;
        value.sellType = xmlItem.sell_type;
        eventHandler("Click_check", value);
    }

    protected override void CommitData()
    {
        if (mData != null && mData is CopyEquipFragmentValue)
        {
            CopyEquipFragmentValue fragment = mData as CopyEquipFragmentValue;
            XmlItemFragment xmlItem = XmlModel.Get<XmlItemFragment>(fragment.item_id);

            mCheckToggle.value = fragment.priceValue;

            mIcon.spriteName = xmlItem.head_icon;
            mColor.spriteName = "frame_color_" + xmlItem.quality;
            mBorder.spriteName = "item_frame_" + xmlItem.quality;
            mName.color = ColorConfig.GetColor(xmlItem.quality);
            mName.text = xmlItem.name;
            mNum.text = fragment.num.ToString();
            mCheckLabel.text = xmlItem.sell_num.ToString();
        }
    }
}
