/*
 * Fills one row of the equipment sell list and turns its checkbox into sell-selection events.
 * Toggling the checkbox stores the state on the row's CopyEquipValue and sends a Click_check
 * SellItemValue with id, count, price and type to the owning list. CommitData restores the
 * checkbox from that stored state, so a choice survives the row being filled again. The two stat
 * columns share mDttributeIndex, so the left one must be built first.
 */
using UnityEngine;

public class UIEquipSellItemRenderer : UIItemRenderer
{
    private UISprite mColor;                            //颜色
    private UISprite mBorder;                           //边框

    private UISprite mIcon;                             //图片
    private UILabel mName;                              //名字

    private UILabel mLevel;                             //等级
    private UILabel mLAttribute;                        //属性
    private UILabel mRAttribute;                        //属性

    private UILabel mQuality;                           //品质
    private UISprite mQualification;                    //类别(武器\护手。。。)

    private UILabel mSetupTips;                         //卸装提示

    protected UIToggle mCheckToggle;                    //多选框
    protected UILabel mCheckLabel;

    private UISprite mType;                             //类型图

    private GameObject mEffect;                         //装备特效 

    /// <summary>
    /// Set by GetLeftAttributeString to the point where the left column stopped, and read by
    /// GetRightAttributeString.
    /// </summary>
    private int mDttributeIndex = 0;

    protected override void Start()
    {
        Initialize();

        base.Start();
    }

    protected virtual void Initialize()
    {
        mColor = UnityHelper.GetSprite(transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(transform, "Item/Icon");
        mEffect = UnityHelper.GetObject(transform, "Item/Effect");
        mName = UnityHelper.Get<UILabel>(transform, "Name");

        mLevel = UnityHelper.Get<UILabel>(transform, "Level/Label");
        mLAttribute = UnityHelper.Get<UILabel>(transform, "Attribute/LLabel");
        mRAttribute = UnityHelper.Get<UILabel>(transform, "Attribute/RLabel");

        mQuality = UnityHelper.Get<UILabel>(transform, "Quality/Label");
        mQualification = UnityHelper.Get<UISprite>(transform, "Qualification/Sprite");

        mSetupTips = UnityHelper.Get<UILabel>(transform, "SetupTips");
        mCheckToggle = UnityHelper.Get<UIToggle>(transform, "CheckToggle");
        mCheckLabel = mCheckToggle.GetComponentInChildren<UILabel>();

        mType = UnityHelper.GetSprite(transform, "Type");

        EventDelegate.Add(mCheckToggle.onChange, OnCheckChange);
    }

    /// <summary>
    /// Builds the event from the row's data. The price is the configured sell_num plus the entry's
    /// sellPrice, the same figure the checkbox label shows, and the sell type is the config's
    /// major_type. The state is also written back to priceValue, which CommitData and the batch
    /// selection in the sell window read.
    /// </summary>
    private void OnCheckChange()
    {
        CopyEquipValue copyEquipValue = mData as CopyEquipValue;
        SellItemValue value = new SellItemValue();
        copyEquipValue.priceValue = mCheckToggle.value;
        value.value = mCheckToggle.value;
        value.itid = copyEquipValue.etid;
        value.num = copyEquipValue.num;
        value.sellPrice = XmlModel.Get<XmlItemArm>(copyEquipValue.item_id).sell_num + copyEquipValue.sellPrice;
        value.sellType = XmlModel.Get<XmlItemArm>(copyEquipValue.item_id).major_type;
        eventHandler("Click_check", value);
    }

    protected override void CommitData()
    {
        // Data that is not equipment leaves the row unchanged.
        if (mData != null && mData is CopyEquipValue)
        {
            CopyEquipValue copyEquipValue = mData as CopyEquipValue;
            XmlItemArm xmlItem = XmlModel.Get<XmlItemArm>(copyEquipValue.item_id);

            //执行判断是否有特效
            if (xmlItem.suit != 0)
            {
                mEffect.SetActive(true);
            }
            else
            {
                mEffect.SetActive(false);
            }

            // Restores the checkbox from the state saved by the last toggle.
            mCheckToggle.value = copyEquipValue.priceValue;

            mIcon.spriteName = xmlItem.head_icon;
            mColor.spriteName = "frame_color_" + xmlItem.quality;
            mBorder.spriteName = "item_frame_" + xmlItem.quality;
            mName.color = ColorConfig.GetColor(xmlItem.quality);
            mName.text = xmlItem.name;

            mQuality.text = xmlItem.quality.ToString();

            mLevel.text = copyEquipValue.level.ToString();
            mLAttribute.text = GetLeftAttributeString(EquipHelper.CalculateAttribute(copyEquipValue.GetEquipValue()), copyEquipValue.property_add);
            mRAttribute.text = GetRightAttributeString(EquipHelper.CalculateAttribute(copyEquipValue.GetEquipValue()), copyEquipValue.property_add);

            mQualification.spriteName = "qualification_" + xmlItem.qualifications;

            mType.spriteName = "equiptype_" + xmlItem.minor_type;

            // The checkbox label shows the unit price; it is not multiplied by num.
            mCheckLabel.text = (XmlModel.Get<XmlItemArm>(copyEquipValue.item_id).sell_num + copyEquipValue.sellPrice).ToString();

            if (copyEquipValue.hpos > 0)
            {
                GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();
                HeroValue hero = globalModel.GetHeroByHPos(copyEquipValue.hpos);

                if (hero != null)
                {
                    mSetupTips.text = "@ " +hero.hero_name;
                }

                mSetupTips.gameObject.SetActive(true);
            }
            else
            {
                mSetupTips.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lists HP, Attack, DEF, RES and then the two final-damage bonuses, skipping zeros. HP and
    /// Attack never stop the column. From DEF on, a line stops it once the index has reached 2, and
    /// the index records where: 3 after DEF, 4 after RES, 5 after Final ReDMG, 6 after Final DMG.
    /// The bonus lines never raise the count. For example, HP, Attack and RES give three lines and
    /// index 4.
    /// </summary>
    public string GetLeftAttributeString(AttributeValue value, AttributeAddValue add)
    {
        string stringAll = string.Empty;
        mDttributeIndex = 0;

        if (value.hp > 0)
        {
            stringAll = stringAll + "HP: +" + value.hp + "\n";
            ++mDttributeIndex;
        }

        if (value.damage > 0)
        {
            stringAll = stringAll + "Attack: +" + value.damage + "\n";
            ++mDttributeIndex;
        }

        if (value.phyDefend > 0)
        {
            stringAll = stringAll + "DEF: +" + value.phyDefend + "\n";
            ++mDttributeIndex;

            if (mDttributeIndex >= 2)
            {
                mDttributeIndex = 3;
                return stringAll;
            }
        }

        if (value.magDefend > 0)
        {
            stringAll = stringAll + "RES: +" + value.magDefend + "\n";
            ++mDttributeIndex;
            
            if (mDttributeIndex >= 2)
            {
                mDttributeIndex = 4;
                return stringAll;
            }
        }

        if (add.def_reduce > 0)
        {
            stringAll = stringAll + "Final ReDMG: +" + add.def_reduce + "\n";
            
            if (mDttributeIndex >= 2)
            {
                mDttributeIndex = 5;
                return stringAll;
            }
        }

        if (add.attack_add > 0)
        {
            stringAll = stringAll + "Final DMG: +" + add.attack_add + "\n";

            if (mDttributeIndex >= 2)
            {
                mDttributeIndex = 6;
                return stringAll;
            }
        }

        return stringAll;
    }

    /// <summary>
    /// Continues after the left column's stop point. It adds nothing when the left column never
    /// stopped (index below 3). Otherwise it adds the RES, Final ReDMG and Final DMG lines whose
    /// stop number is above the index; index 4, for example, adds both bonus lines when they are
    /// positive.
    /// </summary>
    public string GetRightAttributeString(AttributeValue value, AttributeAddValue add)
    {
        string stringAll = string.Empty;

        if (mDttributeIndex < 3)
        {
            return stringAll;
        }

        if (value.magDefend > 0 && mDttributeIndex < 4)
        {
            stringAll = stringAll + "RES: +" + value.magDefend + "\n";
        }

        if (add.def_reduce > 0 && mDttributeIndex < 5)
        {
            stringAll = stringAll + "Final ReDMG: +" + add.def_reduce + "\n";
        }

        if (add.attack_add > 0 && mDttributeIndex < 6)
        {
            stringAll = stringAll + "Final DMG: +" + add.attack_add + "\n";
        }

        return stringAll;
    }
}
