/*
 * Fills one list row for an equipment entry. Quality sets the icon, frame and name colour, and the
 * row also shows level, stats, refine progress and the hero wearing the item. The left and right
 * stat columns share mDttributeIndex, so GetLeftAttributeString must run before
 * GetRightAttributeString for the same item. Icon clicks and the strengthen and refine buttons are
 * passed to the owning list through eventHandler. Data that is not CopyEquipValue leaves the row
 * unchanged.
 */
using UnityEngine;

public class UIEquipItemRenderer : UIItemRenderer
{
    private UISprite mColor;                            //颜色
    private UISprite mBorder;                           //边框

    private UISprite mIcon;                             //图片
    private UILabel mName;                              //名字

    private UILabel mLevel;                             //等级
    private UILabel mLAttribute;                        //属性
    private UILabel mRAttribute;                        //属性
    private UILabel mBAttribute;

    private UILabel mQuality;                           //品质
    private UISprite mQualification;                    //类别(武器\护手。。。)

    private UILabel mSetupTips;                         //卸装提示

    private UIButton mButtonStrengthen;                 //强化按钮
    private UIButton mButtonRefine;                     //精炼按钮

    private UISprite mType;                             //类型图

    private GameObject mEffect;                         //装备特效 

    /// <summary>
    /// Written by GetLeftAttributeString to record where the left column stopped;
    /// GetRightAttributeString reads it to skip stats already shown.
    /// </summary>
    private int mDttributeIndex = 0;

    protected override void Start()
    {
        Initialize();

        base.Start();
    }

    /// <summary>
    /// Looks up child widgets by path under this transform, so the prefab must contain each of
    /// these children; Start calls it before base.Start.
    /// </summary>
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
        mBAttribute = UnityHelper.Get<UILabel>(transform, "Attribute/BLabel");

        mQuality = UnityHelper.Get<UILabel>(transform, "Quality/Label");
        mQualification = UnityHelper.Get<UISprite>(transform, "Qualification/Sprite");

        mSetupTips = UnityHelper.Get<UILabel>(transform, "SetupTips");

        mButtonStrengthen = UnityHelper.Get<UIButton>(transform, "ButtonStrengthen");
        mButtonRefine = UnityHelper.Get<UIButton>(transform, "ButtonRefine");

        mType = UnityHelper.GetSprite(transform, "Type");

        EventDelegate.Add(mButtonStrengthen.onClick, OnStrengthen);
        EventDelegate.Add(mButtonRefine.onClick, OnSuccinct);
        // Assigning onClick replaces any earlier click listener on the icon object rather than
        // adding to it.
        UIEventListener.Get(mIcon.gameObject).onClick = OnShowItem;
    }

    //显示装备tip
    private void OnShowItem(GameObject go)
    {
        AudioManager.PlayButtonSound();
        if (eventHandler != null)
        {
            eventHandler("Show_equip_item", mData);
        }
    }

    private void OnStrengthen()
    {
        AudioManager.PlayButtonSound();
        // Strengthen receives the row's data as it is.
        eventHandler("Open_strengthen_win", mData);
    }

    private void OnSuccinct()
    {
        AudioManager.PlayButtonSound();
        // Refine receives the EquipValue built by GetEquipValue, so the row's data must be
        // CopyEquipValue here.
        eventHandler("Open_succinct_win", (mData as CopyEquipValue).GetEquipValue());
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            XmlModel xmlModel = ModelManager.GetModel<XmlModel>();

            if (mData is CopyEquipValue)
            {
                CopyEquipValue copyEquipValue = mData as CopyEquipValue;
                XmlItemArm xmlItem = xmlModel.GetXmlItem<XmlItemArm>(copyEquipValue.item_id);

                //执行判断是否有特效
                if (xmlItem.suit != 0)
                {
                    mEffect.SetActive(true);
                }
                else
                {
                    mEffect.SetActive(false);
                }

                mIcon.spriteName = xmlItem.head_icon;
                // Sprite names come from the quality number: quality 3 selects frame_color_3 and
                // item_frame_3.
                mColor.spriteName = "frame_color_" + xmlItem.quality;
                mBorder.spriteName = "item_frame_" + xmlItem.quality;
                mName.color = ColorConfig.GetColor(xmlItem.quality);
                mName.text = xmlItem.name;

                mQuality.text = xmlItem.quality.ToString();

                mLevel.text = copyEquipValue.level.ToString();
                // Left must be filled before right, because the left call sets the index the right
                // call reads.
                mLAttribute.text = GetLeftAttributeString(EquipHelper.CalculateAttribute(copyEquipValue.GetEquipValue()), copyEquipValue.property_add);
                mRAttribute.text = GetRightAttributeString(EquipHelper.CalculateAttribute(copyEquipValue.GetEquipValue()), copyEquipValue.property_add);
                mBAttribute.text = GetBomAttributeString(copyEquipValue.property_add,copyEquipValue.GetEquipValue());

                mQualification.spriteName = "qualification_" + xmlItem.qualifications;
                mQualification.MakePixelPerfect();

                mType.spriteName = "equiptype_" + xmlItem.minor_type;

                // An hpos above 0 marks a worn item: the wearer's name is shown and both buttons
                // move down to make room. If no hero is found, the tip is shown with the text it
                // already had.
                if (copyEquipValue.hpos > 0)
                {
                    GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();
                    HeroValue hero = globalModel.GetHeroByHPos(copyEquipValue.hpos);

                    if (hero != null)
                    {
                        mSetupTips.text = "@"+hero.hero_name;
                    }

                    mSetupTips.gameObject.SetActive(true);
                    mButtonStrengthen.transform.localPosition = new Vector3(240, -70, 0);
                    mButtonRefine.transform.localPosition = new Vector3(240, -120, 0);
                }
                else
                {
                    mSetupTips.gameObject.SetActive(false);
                    mButtonStrengthen.transform.localPosition = new Vector3(240, -50, 0);
                    mButtonRefine.transform.localPosition = new Vector3(240, -105, 0);
                }
            }
        }
    }

    /// <summary>
    /// Lists HP, Attack, DEF and RES in that order, skipping zeros, and stops once two lines are
    /// written. mDttributeIndex ends as 0 when nothing is shown, 2 after stopping on Attack, 3
    /// after stopping on DEF and 4 otherwise. For example, HP and DEF alone give two lines and
    /// index 3, so the right column shows only RES.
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

            if (mDttributeIndex >= 2)
            {
                mDttributeIndex = 2;
                return stringAll;
            }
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

        // With one stat shown, index 4 makes the right column add nothing.
        if (mDttributeIndex > 0)
        {
            mDttributeIndex = 4;
        }

        return stringAll;
    }

    /// <summary>
    /// Adds the stats the left column did not reach, judged by mDttributeIndex: nothing below 1,
    /// DEF below 3 and RES below 4. For example, index 2 adds both DEF and RES when they are
    /// positive.
    /// </summary>
    public string GetRightAttributeString(AttributeValue value, AttributeAddValue add)
    {
        string stringAll = string.Empty;

        if (mDttributeIndex < 1)
        {
            return stringAll;
        }


        if (value.phyDefend > 0 && mDttributeIndex<3)
        {
            stringAll = stringAll + "DEF: +" + value.phyDefend + "\n";
        }

        if (value.magDefend > 0 && mDttributeIndex < 4)
        {
            stringAll = stringAll + "RES: +" + value.magDefend + "\n";
        }

        return stringAll;
    }



    /// <summary>
    /// Shows refine progress as the sum of the six refine bonuses divided by the level-based cap
    /// from GetMax, as a whole percentage. Items that cannot be forged and progress of zero or less
    /// give an empty string. For example, bonuses of 30 against a cap of 200 show 15%.
    /// </summary>
    public string GetBomAttributeString(AttributeAddValue add, EquipValue item)
    {
        string stringAll = string.Empty;

        XmlItemArm dArm = XmlModel.Get<XmlItemArm>(item.item_id);
        if (dArm.forge_able == 0)
        {
            return stringAll;
        }
        float max_progress = 0;
        float add_progless = 0;
        add_progless = add.attack_add + add.attack_area + add.def_reduce + add.hp_area + add.mag_def + add.phy_def;
        max_progress = GetMax(dArm, item.level);

        float persent = ((add_progless) / (max_progress)) * 100;

        if (persent > 0 && persent < 1)
        {
            persent = 1;//精炼度大于0小于1时，服务器返回的进度为0，无法匹配对应的装备图片，故客户端做修正
        }
        else if (persent > 99 && persent < 100)
        {
            // Values between 99 and 100 are held at 99.
            persent = 99;
        }

        if (persent <= 0)
        {
            return stringAll;
        }

        // The int cast truncates, so 42.9 shows as 42%.
        stringAll = "Refining Progress:" + (int)persent + "%";

        return stringAll;
    }

    /// <summary>
    /// Splits a comma-separated config value and returns the second field plus the third field
    /// times the level integer-divided by the first. For example, 10,50,5 at level 23 gives 50 + 5
    /// * 2 = 60. An empty string counts as 0.
    /// </summary>
    private int ComputingSuccinctCeiling(string ceiling, int level)
    {
        if (ceiling == string.Empty)
        {
            return 0;
        }

        string[] str_array = ceiling.Split(',');

        return int.Parse(str_array[1]) + int.Parse(str_array[2]) * (level / int.Parse(str_array[0]));
    }

    /// <summary>
    /// The sum of the six refine caps at this level is the denominator for the progress percentage.
    /// </summary>
    private int GetMax(XmlItemArm item, int lv)
    {
        int max_progress = ComputingSuccinctCeiling(item.forge_hp_limit, lv) + ComputingSuccinctCeiling(item.forge_atk_limit, lv) +
                             ComputingSuccinctCeiling(item.forge_magic_defend_limit, lv) + ComputingSuccinctCeiling(item.forge_physical_defend_limit, lv) +
                             ComputingSuccinctCeiling(item.forge_atklast_limit, lv) + ComputingSuccinctCeiling(item.forge_deflast_limit, lv);

        return max_progress;
    }

}
