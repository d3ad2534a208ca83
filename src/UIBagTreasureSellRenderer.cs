/*
 * Draws one equipment row in the bag's sell list from a TreasureCheckValue, showing the wrapped
 * treasure's stats, its sell price and a selection checkbox. Toggling the checkbox stores the new
 * state in the data and raises "Change". Clicking the icon opens TreasurePopup with the treasure
 * directly instead of raising an event.
 */
using UnityEngine;

// 背包装备道具出售条目
public class UIBagTreasureSellRenderer : UIItemRenderer
{
    private UISprite mColor;
    private UISprite mBorder;
    private UISprite mIcon;
    private UILabel mName;
    private UISprite mType;
    private UILabel mLevel;
    private UILabel mBaseAttribute;
    private UILabel mRefineAttribute;
    private UILabel mQuality;
    private UISprite mQualification;
    private UILabel mPrice;
    private UIToggle mToggle;

    protected override void Start()
    {
        mColor = UnityHelper.GetSprite(this.transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(this.transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(this.transform, "Item/Icon");
        mName = UnityHelper.Get<UILabel>(this.transform, "Name");
        mType = UnityHelper.GetSprite(this.transform, "Type");
        mLevel = UnityHelper.Get<UILabel>(this.transform, "Level/Label");
        mBaseAttribute = UnityHelper.GetLabel(this.transform, "Attribute/Base");
        mRefineAttribute = UnityHelper.GetLabel(this.transform, "Attribute/Refine");
        mQuality = UnityHelper.Get<UILabel>(this.transform, "Quality/Label");
        mQualification = UnityHelper.Get<UISprite>(this.transform, "Qualification/Sprite");
        mPrice = UnityHelper.Get<UILabel>(this.transform, "SilverCoin/Label");
        mToggle = UnityHelper.Get<UIToggle>(this.transform, "CheckBox");

        EventDelegate.Add(mToggle.onChange, OnChange);
        UIEventListener.Get(mIcon.gameObject).onClick = OnClickTreasure;

        base.Start();
    }

    private void OnClickTreasure(GameObject go)
    {
        TreasureCheckValue data = (TreasureCheckValue)mData;
        TreasurePopup.Show(data.treasure, "Confirm");
    }

    private void OnChange()
    {
        TreasureCheckValue value = (TreasureCheckValue)mData;
        if (value != null)
        {
            // The checkbox state is stored before the event is raised, so the owner reads the new
            // flag.
            value.isSelected = mToggle.value;
        }

        if (eventHandler != null)
        {
            eventHandler("Change", mData);
        }
    }

    protected override void CommitData()
    {
        TreasureCheckValue item = (TreasureCheckValue)mData;

        if (item != null)
        {
            XmlItemTreasure def = XmlModel.Get<XmlItemTreasure>(item.treasure.item_id);

            mIcon.spriteName = def.head_icon;
            mColor.spriteName = "frame_color_" + def.quality.ToString();
            mBorder.spriteName = "item_frame_" + def.quality.ToString();
            mName.color = ColorConfig.GetColor(def.quality);
            mName.text = def.name;
            mQuality.text = def.quality.ToString();
            // Level is shown with a leading plus, so level 5 reads "+5".
            mLevel.text = "+" + item.treasure.level;
            // Uses GetAttributeString, whereas the bag row uses GetBaseAttributeString.
            mBaseAttribute.text = TreasureHelper.GetAttributeString(item.treasure);
            mPrice.text = def.sell_num.ToString();
            // The checkbox follows the stored flag, so rows keep their selection when redrawn.
            mToggle.value = item.isSelected;
            mQualification.spriteName = "qualification_" + def.qualifications.ToString();
            mQualification.MakePixelPerfect();

            if (item.treasure.refine == 0)
            {
                mRefineAttribute.text = string.Empty;
            }
            else
            {
                mRefineAttribute.text = "Purify level +" + item.treasure.refine;
            }

            int type = def.minor_type;
            // Same type mapping as the bag row: values above 7 drop by 3, so 9 becomes 6, and a
            // final 7 hides the badge.
            if (type > 7) type -= 3;
            mType.gameObject.SetActive(type == 7 ? false : true);
            mType.spriteName = "equiptype_" + type.ToString();
        }
    }
}
