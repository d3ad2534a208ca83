/*
 * Draws one usable direct-bonus item row in the bag from a DirectValue and its item definition,
 * and forwards clicks to the owner. The Use button sends "UseItem" and the icon sends "ClickItem",
 * both with the row's data.
 */
using UnityEngine;

// 背包使用直接加成道具条目
public class UIBagDirectRenderer : UIItemRenderer
{
    private UISprite mColor;
    private UISprite mBorder;
    private UISprite mIcon;
    private UILabel mName;
    private UILabel mNumber;
    private UILabel mDescription;
    private UIButton mButtonUse;

    protected override void Start()
    {
        mColor = UnityHelper.GetSprite(this.transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(this.transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(this.transform, "Item/Icon");
        mName = UnityHelper.GetLabel(this.transform, "Name");
        mNumber = UnityHelper.GetLabel(this.transform, "Number/Label");
        mDescription = UnityHelper.GetLabel(this.transform, "Description/Label");
        mButtonUse = UnityHelper.GetButton(this.transform, "ButtonUse");

        EventDelegate.Add(mButtonUse.onClick, OnUseItem);
        UIEventListener.Get(mIcon.gameObject).onClick = OnClickItem;

        base.Start();
    }

    private void OnUseItem()
    {
        if (eventHandler != null)
        {
            eventHandler("UseItem", mData);
        }
    }

    private void OnClickItem(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler("ClickItem", mData);
        }
    }

    protected override void CommitData()
    {
        DirectValue item = (DirectValue)mData;

        if (item != null)
        {
            XmlItemDirect def = XmlModel.Get<XmlItemDirect>(item.item_id);
            mIcon.spriteName = def.head_icon;
            // Frame and background sprites are picked by quality, so quality 3 gives frame_color_3
            // and item_frame_3; the name color follows the same quality.
            mColor.spriteName = "frame_color_" + def.quality.ToString();
            mBorder.spriteName = "item_frame_" + def.quality.ToString();
            mName.color = ColorConfig.GetColor(def.quality);
            mName.text = def.name;
            mNumber.text = "Numbe: " + item.num;
            mDescription.text = def.info;

            // Items whose definition has minor_type 4 get no Use button; every other type shows
            // it.
            mButtonUse.gameObject.SetActive(def.minor_type != 4);
        }
    }
}
