/*
 * Fills one row for a dress item from its configured entry and the hero wearing it, and passes on
 * clicks. The item button raises Show_dress_item through eventHandler, and the dress button opens
 * the Dress module. The three attribute columns are built in order and share mDttributeIndex: the
 * first sets it to the number of nonzero stats, and the later ones read and raise it.
 */
using UnityEngine;

public class UIFashionItemRenderer : UIItemRenderer
{
    private UISprite mColor;                            //颜色
    private UISprite mBorder;                           //边框

    private UISprite mIcon;                             //图片
    private UILabel mName;                              //名字

    private UILabel mLevel;                             //等级
    private UILabel mLAttribute;                        //属性
    private UILabel mCAttribute;                        //属性
    private UILabel mRAttribute;                        //属性

    private UILabel mQuality;                           //品质
    private UISprite mQualification;                    //类别(武器\护手。。。)

    private UILabel mSetupTips;                         //卸装提示

    private UIButton mButtonItem;                       //物品按钮

    protected UIButton mDressBtn;                     //穿戴按钮
    protected UILabel mDressLabel;

    /// <summary>
    /// Line counter reset by GetAttributeStringOne and read, then raised, by the two later columns.
    /// </summary>
    private int mDttributeIndex = 0;

    protected override void Start()
    {
        Initialize();
        // Listeners are added after Initialize, because Initialize is what finds the buttons.
        EventDelegate.Add(mDressBtn.onClick, OnDress);
        EventDelegate.Add(mButtonItem.onClick, OnShowItem);
        base.Start();
    }

    protected virtual void Initialize()
    {
        mColor = UnityHelper.GetSprite(transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(transform, "Item/Icon");

        mName = UnityHelper.Get<UILabel>(transform, "Name");

        mLevel = UnityHelper.Get<UILabel>(transform, "Level");
        mLAttribute = UnityHelper.Get<UILabel>(transform, "Attribute/LLabel");
        mCAttribute = UnityHelper.Get<UILabel>(transform, "Attribute/CLabel");
        mRAttribute = UnityHelper.Get<UILabel>(transform, "Attribute/RLabel");

        mQuality = UnityHelper.Get<UILabel>(transform, "Quality/Label");
        mQualification = UnityHelper.Get<UISprite>(transform, "Qualification/Grade");

        mSetupTips = UnityHelper.Get<UILabel>(transform, "SetupTips");

        mButtonItem = UnityHelper.Get<UIButton>(transform, "Item");
        mDressBtn = UnityHelper.Get<UIButton>(transform, "DressBtn");
        mDressLabel = mDressBtn.GetComponentInChildren<UILabel>();
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            // Row data must be CopyEquipDressValue; any other type leaves this null and the
            // item_id lookup fails.
            CopyEquipDressValue copyEquipDressValue = mData as CopyEquipDressValue;
            XmlModel xmlModel = ModelManager.GetModel<XmlModel>();

            XmlDress xmlItem = xmlModel.GetXmlItem<XmlDress>(copyEquipDressValue.item_id);

            mIcon.spriteName = xmlItem.head_icon;
            mColor.spriteName = "frame_color_" + xmlItem.quality;
            mBorder.spriteName = "item_frame_" + xmlItem.quality;
            mName.color = ColorConfig.GetColor(xmlItem.quality);
            mName.text = xmlItem.name;

            mQuality.text = xmlItem.quality.ToString();


            mLevel.text = copyEquipDressValue.level.ToString();
            // Order matters: the second and third columns depend on the count left by the first.
            mLAttribute.text = GetAttributeStringOne(xmlItem);
            mCAttribute.text = GetAttributeStringTwo(xmlItem);
            mRAttribute.text = GetAttributeStringThree(xmlItem);

            mQualification.spriteName = "qualification_" + xmlItem.qualifications;

            // When hpos points at no hero, the tip is shown with the text it already had.
            if (copyEquipDressValue.hpos > 0)
            {
                GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();
                HeroValue hero = globalModel.GetHeroByHPos(copyEquipDressValue.hpos);

                if (hero != null)
                {
                    mSetupTips.text = "@ " +hero.hero_name ;
                }

                mSetupTips.gameObject.SetActive(true);
            }
            else
            {
                mSetupTips.gameObject.SetActive(false);
            }
        }
    }

    private void OnDress()
    {
        AudioManager.PlayButtonSound();
        ModuleManager.Show("Dress");
    }

    private void OnShowItem()
    {
        AudioManager.PlayButtonSound();
        eventHandler("Show_dress_item", mData);
    }

    /// <summary>
    /// Lists every nonzero base stat from Vit through Atk, one per line, and sets mDttributeIndex
    /// to how many were listed.
    /// </summary>
    public string GetAttributeStringOne(XmlDress value)
    {
        string stringAll = string.Empty;
        mDttributeIndex = 0;

        if (value.base_physical > 0)
        {
            stringAll = stringAll + "Vit+" + value.base_physical + "\n";
            ++mDttributeIndex;
        }

        if (value.base_strength > 0)
        {
            stringAll = stringAll + "Strength+" + value.base_strength + "\n";
            ++mDttributeIndex;
        }

        if (value.base_magic > 0)
        {
            stringAll = stringAll + "Spell Power+" + value.base_magic + "\n";
            ++mDttributeIndex;
        }

        if (value.base_hp > 0)
        {
            // HP is added after Vit, Strength and Spell Power in the column.
            stringAll = stringAll + "HP+" + value.base_hp + "\n";
            ++mDttributeIndex;
        }

        if (value.base_magic_defend > 0)
        {
            stringAll = stringAll + "RES+" + value.base_magic_defend + "\n";
            ++mDttributeIndex;
        }
        if (value.base_physical_defend > 0)
        {
            stringAll = stringAll + "DEF+" + value.base_physical_defend + "\n";
            ++mDttributeIndex;
        }
        if (value.base_attack > 0)
        {
            stringAll = stringAll + "Atk+" + value.base_attack + "\n";
            ++mDttributeIndex;
        }

        return stringAll;
    }

    /// <summary>
    /// Returns empty unless the first column listed at least three stats. Otherwise it lists the
    /// positive HP, RES, DEF and Atk values again and raises the index for each. For example, Vit,
    /// Strength, Spell Power and HP give index 4; this column then shows HP and raises it to 5.
    /// </summary>
    public string GetAttributeStringTwo(XmlDress value)
    {

        string stringAll = string.Empty;

        if (mDttributeIndex < 3)
        {
            return stringAll;
        }

        if (value.base_hp > 0)
        {
            stringAll = "HP+" + value.base_hp + "\n";
            ++mDttributeIndex;
        }

        if (value.base_magic_defend > 0)
        {
            stringAll = stringAll + "RES+" + value.base_magic_defend + "\n";
            ++mDttributeIndex;
        }
        if (value.base_physical_defend > 0)
        {
            stringAll = stringAll + "DEF+" + value.base_physical_defend + "\n";
            ++mDttributeIndex;
        }
        if (value.base_attack > 0)
        {
            stringAll = stringAll + "Atk+" + value.base_attack + "\n";
            ++mDttributeIndex;
        }


        return stringAll;
    }

    /// <summary>
    /// Adds Atk only once the first two columns together have raised the index to 6 or more.
    /// </summary>
    public string GetAttributeStringThree(XmlDress value)
    {
        string stringAll = string.Empty;

        if (mDttributeIndex < 6)
        {
            return stringAll;
        }

        if (value.base_attack > 0)
        {
            stringAll = stringAll + "Atk+" + value.base_attack + "\n";
            ++mDttributeIndex;
        }

        return stringAll;
    }
}
