/*
 * Renders one tile of the hero bonus grid for either a DaoHengHeroValue or a CollectInfoVO. Start
 * builds a goods icon inside the tile and wires two inputs. Tapping the tile opens a detail popup
 * for the entry. The button sends CLICK_HERO or BUFF_UP through eventHandler to the owning list,
 * and a DropSearch choice in the popup is forwarded the same way with the tile's own data.
 * CommitData sets the name, bonus text, icon, overlays, and the button's caption and enabled state
 * from the ownership and activation state.
 */
using UnityEngine;
using System;

public class HeroBuffItemRenderer : UIItemRenderer
{
    public static string CLICK_HERO = "click_hero";

    private UIGoodsItemRenderer mItemRender;
    private UILabel mLblBuff;
    private UISprite mBlack;
    private UISprite mEffect;
    private UILabel mLblName;
    private UILabel mLblBtn;
    private UIButton mBtn;
    private UILabel mLblLevel;

    protected override void Start()
    {
        UISprite sprite = UnityHelper.GetSprite(transform, "Background");
        GameObject goldRender = AssetManager.LoadAtControls("GoodsItemRenderer");
        GameObject goldRenderObject = Instantiate(goldRender) as GameObject;
        goldRenderObject.transform.parent = gameObject.transform;
        // The icon is centred horizontally on the background and placed 60 units down. Its
        // collider is destroyed so that touches on the icon reach this tile instead.
        goldRenderObject.transform.localPosition = new Vector3(sprite.width / 2, -60, 0);
        goldRenderObject.transform.localScale = Vector3.one;
        Destroy(goldRenderObject.GetComponent<BoxCollider>());
        mItemRender = goldRenderObject.GetComponent<UIGoodsItemRenderer>();

        // The icon's own name label is hidden, because the tile shows the name in LabelName.
        UILabel lblName = UnityHelper.GetLabel(mItemRender, "Name");
        lblName.gameObject.SetActive(false);

        mLblName = UnityHelper.GetLabel(transform, "LabelName");

        mLblBuff = UnityHelper.GetLabel(transform, "Buff/Label");

        mBlack = UnityHelper.GetSprite(transform, "Black");

        mBlack.gameObject.SetActive(false);

        mEffect = UnityHelper.GetSprite(transform, "Shadow");

        UIEventListener.Get(gameObject).onClick = OnClickHero;

        mBtn = UnityHelper.GetButton(transform, "Btn");
        EventDelegate.Add(mBtn.onClick, OnClickBtn);

        mLblBtn = UnityHelper.GetLabel(mBtn, "Label");

        mLblLevel = UnityHelper.GetLabel(transform, "Level");
        mLblLevel.gameObject.SetActive(false);

        base.Start();
    }

    public static string BUFF_UP = "buff_up";

    private void OnClickBtn()
    {
        if (mData is DaoHengHeroValue)
        {
            eventHandler.Invoke(CLICK_HERO, mData);
        }

        if (mData is CollectInfoVO)
        {
            CollectInfoVO cvo = (CollectInfoVO)mData;

            // Items at activate 2 ask for an upgrade (BUFF_UP). Every other item state and every
            // treasure asks for activation (CLICK_HERO).
            if (cvo.type == "item")
            {
                if (cvo.activate == 2)
                {
                    eventHandler.Invoke(BUFF_UP, mData);
                }
                else
                {
                    eventHandler.Invoke(CLICK_HERO, mData);
                }
            }

            if (cvo.type == "treasure")
            {
                eventHandler.Invoke(CLICK_HERO, mData);
            }
        }
    }

    private void OnClickHero(GameObject go)
    {
        if (eventHandler != null)
        {
            if (mData is DaoHengHeroValue)
            {
                DaoHengHeroValue vo = (DaoHengHeroValue)mData;
                // A preview value is built from the id alone, at level 1 with an empty name, only
                // to feed the popup.
                HeroValue hvo = new HeroValue();
                hvo.hero_id = vo.hero_id;
                hvo.hero_level = 1;
                hvo.hero_name = string.Empty;
                // The popup offers Back and DropSearch, and its callback forwards only DropSearch.
                HeroPopup.Show(hvo, "Back|DropSearch", OnClickItemResult, HeroPopup.Type.Owner, null, null);
            }

            if (mData is CollectInfoVO)
            {
                CollectInfoVO vo = (CollectInfoVO)mData;

                if (vo.type == "item")
                {
                    EquipValue evo = new EquipValue();
                    evo.item_id = vo.id;
                    evo.level = 1;
                    evo.property_add = new AttributeAddValue();
                    EquipPopup.Show(evo, "Back|DropSearch", OnClickItemResult, EquipPopup.Type.Owner);
                }

                if (vo.type == "treasure")
                {
                    TreasureValue tvo = new TreasureValue();
                    tvo.item_id = vo.id;
                    tvo.level = 0;
                    TreasurePopup.Show(tvo, "Back|DropSearch", OnClickItemResult);
                }
            }
        }
    }
    private void OnClickItemResult(string type,object data)
    {
        if (type == "DropSearch")
        {
            // The tile's own mData is forwarded rather than the popup's data, so the listener
            // receives the same object a button click would send.
            eventHandler.Invoke(type, mData);
        }
    }


    protected override void CommitData()
    {
        base.CommitData();

        if (mData is DaoHengHeroValue)
        {
            DaoHengHeroValue vo = (DaoHengHeroValue)mData;
            mLblLevel.gameObject.SetActive(false);

            // buff is the text CreateData built, such as "X+500".
            mLblBuff.text = vo.buff;
            mLblBuff.MakePixelPerfect();

            ResourceValue rvo = new ResourceValue();
            rvo.id = vo.hero_id;
            rvo.num = 1;
            rvo.ctype = "hero";
            mItemRender.Data = rvo.ToValue();

            XmlHero xh = XmlModel.Get<XmlHero>(vo.hero_id);
            mLblName.text = xh.name;
            mLblName.color = ColorConfig.GetColor(xh.quality);

            // is_have decides the effect and whether the button is enabled, and the activate block
            // below then overrides it. Once active, the button is disabled and reads Activated.
            // Otherwise, the black overlay and gray text mark the tile inactive, while the button
            // keeps the state set by is_have.
            if (vo.is_have == 1)
            {
                mEffect.gameObject.SetActive(true);
                mBtn.isEnabled = true;
                mLblBtn.text = "Activate";
            }
            else
            {
                mEffect.gameObject.SetActive(false);
                mBtn.isEnabled = false;
                mLblBtn.text = "Activate";
            }

            if (vo.activate == 1)
            {
                mBlack.gameObject.SetActive(false);
                mEffect.gameObject.SetActive(false);
                mLblBuff.color = ColorConfig.Green;
                mLblBtn.text = "Activated";
                mBtn.isEnabled = false;
            }
            else
            {
                mBlack.gameObject.SetActive(true);
                mLblName.color = ColorConfig.Gray;
                mLblBuff.color = ColorConfig.Gray;
                mLblBtn.text = "Activate";
            }

            mLblBtn.MakePixelPerfect();
        }

        if (mData is CollectInfoVO)
        {
            CollectInfoVO vo = (CollectInfoVO)mData;

            mLblBuff.text = vo.buff;
            mLblBuff.MakePixelPerfect();

            ResourceValue rvo = new ResourceValue();
            rvo.id = vo.id;
            rvo.num = 1;
            rvo.ctype = vo.type;
            mItemRender.Data = rvo.ToValue();

            // The activate codes here are: 0 locked with the button disabled; 1 activatable, with
            // the effect on and the button enabled but the tile still grayed under the overlay;
            // and 2 activated, handled per type below.
            if (vo.activate == 1)
            {
                mEffect.gameObject.SetActive(true);
                mBlack.gameObject.SetActive(false);
                mBtn.isEnabled = true;

                mBlack.gameObject.SetActive(true);
                mLblName.color = ColorConfig.Gray;
                mLblBuff.color = ColorConfig.Gray;
                mLblBtn.text = "Activate";
            }

            if (vo.activate == 0)
            {
                mEffect.gameObject.SetActive(false);
                mBlack.gameObject.SetActive(true);
                mBtn.isEnabled = false;

                mLblName.color = ColorConfig.Gray;
                mLblBuff.color = ColorConfig.Gray;
                mLblBtn.text = "Activate";
            }

            if (vo.type == "item")
            {
                XmlItemArm xa = XmlModel.Get<XmlItemArm>(vo.id);
                mLblName.text = xa.name;
                mLblLevel.gameObject.SetActive(false);

                // Activated items show their level and become upgradable. The button is enabled
                // while the config's level_attribute exceeds the current level: level_attribute 5
                // with level 4 enables it, and level 5 disables it.
                if (vo.activate == 2)
                {
                    mLblLevel.gameObject.SetActive(true);
                    mLblLevel.text = "[00ff00]+" + vo.level;
                    mLblLevel.MakePixelPerfect();

                    mLblName.color = ColorConfig.GetColor(xa.quality);
                    mBlack.gameObject.SetActive(false);
                    mEffect.gameObject.SetActive(false);
                    mLblBuff.color = ColorConfig.Green;
                    mLblBtn.text = "Upgrade";
                    if (xa.level_attribute > vo.level)
                    {
                        mBtn.isEnabled = true;
                    }
                    else
                    {
                        mBtn.isEnabled = false;
                    }
                }
            }

            if (vo.type == "treasure")
            {
                mLblLevel.gameObject.SetActive(false);
                XmlItemTreasure xt = XmlModel.Get<XmlItemTreasure>(vo.id);
                mLblName.text = xt.name;

                // Activated treasures have no upgrade step, so the button is disabled and reads
                // Activated.
                if (vo.activate == 2)
                {
                    mLblName.color = ColorConfig.GetColor(xt.quality);
                    mBlack.gameObject.SetActive(false);
                    mEffect.gameObject.SetActive(false);
                    mLblBuff.color = ColorConfig.Green;
                    mLblBtn.text = "Activated";
                    mBtn.isEnabled = false;
                }
            }

            mLblName.MakePixelPerfect();
            mLblBtn.MakePixelPerfect();
        }
    }
}
