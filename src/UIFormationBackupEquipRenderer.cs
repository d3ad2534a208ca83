/*
 * Renders one equipment entry in the formation backup list: icon, quality frame and background,
 * name, level, aptitude sprite, base and forge attribute text, type icon, and the wearer's name
 * when the item is worn. The Setup button raises SetupEquip through eventHandler with the bound
 * EquipValue. Start runs Initialize before base.Start, so mType and mEffect are resolved first.
 */
using System;
using UnityEngine;

public class UIFormationBackupEquipRenderer : UIItemRenderer {
    public UISprite equipIcon;
    public UISprite equipBorder;
    public UISprite equipIconBg;
    public UILabel level;
    public UILabel equipName;
    public UISprite qualification;
    public UILabel quality;
    public UILabel lineupTips;
    public UILabel attribute;
    public UILabel attributeExtra;

    private GameObject mEffect;

    private UISprite mType;

    public void OnClickSetup() {
        if(eventHandler != null) {
            AudioManager.PlayButtonSound();
            eventHandler("SetupEquip", mData);
        }
    }

    protected override void Start() {
        Initialize();
        base.Start();
    }

    /// <summary>
    /// The child paths Type/Icon, EquipBorder/Effect and Setup must exist under this transform.
    /// </summary>
    protected virtual void Initialize()
    {
        mType = UnityHelper.GetSprite(transform, "Type/Icon");
        mEffect = UnityHelper.GetObject(transform, "EquipBorder/Effect");
        EventDelegate.Add(UnityHelper.GetButton(transform, "Setup").onClick, OnClickSetup);
    }

    /// <summary>
    /// Does nothing when the data is not an EquipValue or has no arm config, so the previous
    /// visuals stay.
    /// </summary>
    protected override void CommitData() {
        EquipValue value = mData as EquipValue;
        if(value != null) {
            XmlItemArm armItemData = XmlModel.Get<XmlItemArm>(value.item_id);
            if(armItemData != null) {

                GameObject commonAtlasGO = AssetManager.LoadAtCommon("EquipIcon");
                GameObject commonControlsGO = AssetManager.LoadAtCommon("Controls");
                UIAtlas equipAtlas = commonAtlasGO.GetComponent<UIAtlas>();
                UIAtlas controlsAtlas = commonControlsGO.GetComponent<UIAtlas>();

                // The border effect shows only for items with a nonzero suit.
                if (armItemData.suit != 0)
                {
                    mEffect.SetActive(true);
                }
                else
                {
                    mEffect.SetActive(false);
                }
                equipIcon.atlas = equipAtlas;
                equipIcon.spriteName = armItemData.head_icon;
                equipBorder.atlas = controlsAtlas;
                // Frame and background sprite names embed the quality; for example, quality 3
                // gives item_frame_3 and frame_color_3.
                equipBorder.spriteName = "item_frame_" + armItemData.quality;
                equipIconBg.atlas = controlsAtlas;
                equipIconBg.spriteName = "frame_color_" + armItemData.quality;
                quality.text = armItemData.quality.ToString();
                equipName.color = ColorConfig.GetColor(armItemData.quality);
                equipName.text = armItemData.name;
                level.text = value.level.ToString();
                qualification.spriteName = "qualification_" + armItemData.qualifications;
                qualification.MakePixelPerfect();
                attribute.text = EquipHelper.GetBaseAttributeString(EquipHelper.CalculateCurrentAttribute(value));
                attributeExtra.text = EquipHelper.GetForgeAttributeString(value);

                mType.spriteName = "equiptype_" + armItemData.minor_type;

                // Worn items (hpos > 0) show the tip. If no hero is found at that hpos, the label
                // still shows with its previous text.
                if (value.hpos > 0)
                {
                    GlobalModel model = ModelManager.GetModel<GlobalModel>();
                    HeroValue hero = model.GetHeroByHPos(value.hpos);
                    if (hero != null)
                    {
                        lineupTips.text = "@" + hero.hero_name;
                    }
                    lineupTips.gameObject.SetActive(true);
                }
                else
                    lineupTips.gameObject.SetActive(false);
            }
        }
    }
}
