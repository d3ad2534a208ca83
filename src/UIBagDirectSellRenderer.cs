/*
 * Draws one direct-bonus item row in the bag's sell list from a DirectCheckValue, showing its
 * definition's sell price and a checkbox. Toggling the checkbox first writes the new state into
 * the row's data and then raises a "Change" event. The listener therefore reads the updated
 * isSelected flag from the data it receives.
 */
using UnityEngine;

// 背包使用直接加成道具出售条目
public class UIBagDirectSellRenderer : UIItemRenderer
{
    private UISprite mColor;
    private UISprite mBorder;
    private UISprite mIcon;
    private UILabel mName;
    private UILabel mNumber;
    private UILabel mDescription;
    private UILabel mPrice;
    private UIToggle mCheckBox;

    protected override void Start()
    {
        mColor = UnityHelper.GetSprite(this.transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(this.transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(this.transform, "Item/Icon");
        mName = UnityHelper.GetLabel(this.transform, "Name");
        mNumber = UnityHelper.GetLabel(this.transform, "Number/Label");
        mDescription = UnityHelper.GetLabel(this.transform, "Description/Label");
        mPrice = UnityHelper.GetLabel(this.transform, "SilverCoin/Label");
        mCheckBox = UnityHelper.Get<UIToggle>(this.transform, "CheckBox");

        EventDelegate.Add(mCheckBox.onChange, OnChange);

        base.Start();
    }

    private void OnChange()
    {
        DirectCheckValue value = (DirectCheckValue)mData;
        if (value != null)
        {
            value.isSelected = mCheckBox.value;
        }

        if (eventHandler != null)
        {
            eventHandler("Change", mData);
        }
    }

    protected override void CommitData()
    {
        DirectCheckValue item = (DirectCheckValue)mData;

        if (item != null)
        {
            XmlItemDirect def = XmlModel.Get<XmlItemDirect>(item.direct.item_id);
            mIcon.spriteName = def.head_icon;
            mColor.spriteName = "frame_color_" + def.quality.ToString();
            mBorder.spriteName = "item_frame_" + def.quality.ToString();
            mName.color = ColorConfig.GetColor(def.quality);
            mName.text = def.name;
            mNumber.text = "Numbe: " + item.direct.num;
            mDescription.text = def.info;
            // The price is the single-item sell value from the definition; it is not multiplied by
            // the owned count.
            mPrice.text = def.sell_num.ToString();
            // The checkbox is set from the stored flag, so a reused row shows the selection kept
            // in its data.
            mCheckBox.value = item.isSelected;
        }
    }
}
