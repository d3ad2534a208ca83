/*
 * Draws one equipment row in the bag from a TreasureValue and its definition: icon, frames, name,
 * level, attributes, refine level, type badge and, when worn, the wearer's name. The Strengthen
 * button, the Refine button and the icon raise "TreasureStrengthen", "TreasureRefine" and
 * "ClickTreasure" events with the row's data for the owner to handle.
 */
using UnityEngine;

// 背包装备道具条目
public class UIBagTreasureRenderer : UIItemRenderer
{
    private UISprite mColor;
    private UISprite mBorder;
    private UISprite mIcon;
    private GameObject mNew;
    private UILabel mName;
    private UISprite mType;
    private UILabel mLevel;
    private UILabel mBaseAttribute;
    private UILabel mRefineAttribute;
    private UILabel mQuality;
    private UISprite mQualification;
    private UILabel mSetupTips;
    private UIButton mButtonStrengthen;
    private UIButton mButtonRefine;

    protected override void Start()
    {
        mColor = UnityHelper.GetSprite(this.transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(this.transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(this.transform, "Item/Icon");
        mNew = UnityHelper.GetObject(this.transform, "Item/New");
        mName = UnityHelper.GetLabel(this.transform, "Name");
        mType = UnityHelper.GetSprite(this.transform, "Type");
        mLevel = UnityHelper.GetLabel(this.transform, "Level/Label");
        mBaseAttribute = UnityHelper.GetLabel(this.transform, "Attribute/Base");
        mRefineAttribute = UnityHelper.GetLabel(this.transform, "Attribute/Refine");
        mQuality = UnityHelper.GetLabel(this.transform, "Quality/Label");
        mQualification = UnityHelper.GetSprite(this.transform, "Qualification/Sprite");
        mSetupTips = UnityHelper.GetLabel(this.transform, "SetupTips");
        mButtonStrengthen = UnityHelper.GetButton(this.transform, "ButtonStrengthen");
        mButtonRefine = UnityHelper.GetButton(this.transform, "ButtonRefine");

        EventDelegate.Add(mButtonStrengthen.onClick, OnStrengthen);
        EventDelegate.Add(mButtonRefine.onClick, OnRefine);
        UIEventListener.Get(mIcon.gameObject).onClick = OnClickTreasure;

        base.Start();
    }

    private void OnStrengthen()
    {
        if (eventHandler != null)
        {
            eventHandler("TreasureStrengthen", mData);
        }
    }

    private void OnRefine()
    {
        if (eventHandler != null)
        {
            eventHandler("TreasureRefine", mData);
        }
    }

    private void OnClickTreasure(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler("ClickTreasure", mData);
        }
    }

    protected override void CommitData()
    {
        TreasureValue value = (TreasureValue)mData;

        if (value != null)
        {
            XmlItemTreasure def = XmlModel.Get<XmlItemTreasure>(value.item_id);

            mIcon.spriteName = def.head_icon;
            mColor.spriteName = "frame_color_" + def.quality.ToString();
            mBorder.spriteName = "item_frame_" + def.quality.ToString();
            mNew.SetActive(value.isNew);
            mName.color = ColorConfig.GetColor(def.quality);
            mName.text = def.name;
            mQuality.text = def.quality.ToString();
            mLevel.text = value.level.ToString();
            mBaseAttribute.text = TreasureHelper.GetBaseAttributeString(value);
            mQualification.spriteName = "qualification_" + def.qualifications.ToString();
            // Resizes the sprite to the native size of the image just assigned.
            mQualification.MakePixelPerfect();

            // A refine level of 0 leaves the line empty; otherwise it reads, for example, "Purify
            // level +2".
            if (value.refine == 0)
            {
                mRefineAttribute.text = string.Empty;
            }
            else
            {
                mRefineAttribute.text = "Purify level +" + value.refine;
            }

            int type = def.minor_type;
            // Minor types above 7 are shifted down by 3 before the sprite is picked, so 8 uses
            // equiptype_5 and 10 becomes 7. A final value of 7 hides the badge, though its sprite
            // name is still set.
            if (type > 7) type -= 3;
            mType.gameObject.SetActive(type == 7 ? false : true);
            mType.spriteName = "equiptype_" + type.ToString();

            // A positive hpos means the item is worn. The wearer's name fills the tag, and both
            // buttons move down to leave room for it: Strengthen from y -50 to -70, and Refine
            // from -105 to -120.
            if (value.hpos > 0)
            {
                GlobalModel model = ModelManager.GetModel<GlobalModel>();
                HeroValue hero = model.GetHeroByHPos(value.hpos);
                // If no hero matches, the tag is still shown, but its text is not changed here.
                if (hero != null)
                {
                    mSetupTips.text = "@" + hero.hero_name;
                }
                mSetupTips.gameObject.SetActive(true);
                mButtonStrengthen.transform.localPosition = new Vector3(220, -70, 0);
                mButtonRefine.transform.localPosition = new Vector3(220, -120, 0);
            }
            else
            {
                mSetupTips.gameObject.SetActive(false);
                mButtonStrengthen.transform.localPosition = new Vector3(220, -50, 0);
                mButtonRefine.transform.localPosition = new Vector3(220, -105, 0);
            }
        }
    }
}
