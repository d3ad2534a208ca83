/*
 * Shows a confirmation popup for activating one entry, either a hero (DaoHengHeroValue) or an
 * equipment or treasure collection entry (CollectInfoVO). Start looks up the labels and buttons
 * once. CommitData fills them from whichever of the two types is in mData. The Yes handler sends
 * the activation request that matches that type and then hides the popup, while No only hides it.
 * For a hero request, the owning list listens on DaoHengModel and hides this popup again when the
 * result arrives.
 */
using UnityEngine;

public class HeroBuffAlert : UIScriptBehaviour
{
    private UILabel mLblDesc;
    private UILabel mLblName;
    private UILabel mLblItem;
    private UILabel mLblNum;
    private UILabel mLblSliver;
    private UILabel mLblSliverNum;
    private UIButton mBtnYes;
    private UIButton mBtnNo;

    protected override void Start()
    {
        // The background height follows Config.RealHeight, so it scales with the screen height
        // rather than keeping the prefab's fixed size.
        UISprite sprite = UnityHelper.GetSprite(transform, "Background");
        sprite.height = (int)Config.RealHeight;

        mLblDesc = UnityHelper.GetLabel(transform, "Canvas/LabelDesc");
        mLblName = UnityHelper.GetLabel(transform, "Canvas/LabelName");
        mLblItem = UnityHelper.GetLabel(transform, "Canvas/LabelItem");
        // Only x is overwritten and the prefab's y is kept: the cost item label is moved left to
        // -80, and the silver label below is moved right to 100.
        mLblItem.transform.localPosition = new Vector3(-80, mLblItem.transform.localPosition.y);
        mLblNum = UnityHelper.GetLabel(transform, "Canvas/LabelItem/Icon/Label");

        mBtnYes = UnityHelper.GetButton(transform, "Canvas/BtnYes");
        EventDelegate.Add(mBtnYes.onClick, OnClickYes);
        mBtnNo = UnityHelper.GetButton(transform, "Canvas/BtnNo");
        EventDelegate.Add(mBtnNo.onClick, OnClickNo);
        mLblSliver = UnityHelper.GetLabel(transform, "Canvas/LabelSliver");
        mLblSliver.transform.localPosition = new Vector3(100, mLblSliver.transform.localPosition.y);
        mLblSliverNum = UnityHelper.GetLabel(transform, "Canvas/LabelSliver/Sprite/Label");

        // Both button captions get the same font size and are then resized to their new text.
        UILabel labelYes = UnityHelper.GetLabel(mBtnYes, "Label");
        labelYes.fontSize = 24;
        labelYes.MakePixelPerfect();

        UILabel labelNo = UnityHelper.GetLabel(mBtnNo, "Label");
        labelNo.fontSize = 24;
        labelNo.MakePixelPerfect();

		UILabel xhcost = UnityHelper.GetLabel(transform, "Canvas/Label");
		xhcost.text = "Activation cost";
		xhcost.MakePixelPerfect();
        base.Start();
    }

    private void OnClickNo()
    {
        gameObject.SetActive(false);
    }

    private void OnClickYes()
    {
        // Each branch builds an ASObject holding one id and hands it to the model for that kind of
        // activation. The key differs per request: hero_id, itemid or treasureid.
        if (mData is DaoHengHeroValue)
        {
            DaoHengHeroValue vo = (DaoHengHeroValue)mData;
            ASObject param = new ASObject();
            param["hero_id"] = vo.hero_id;
            
            DaoHengModel model = ModelManager.GetModel<DaoHengModel>();
            model.DoActivateHeroRequest(param);
        }

        if (mData is CollectInfoVO)
        {
            CollectInfoVO cvo = (CollectInfoVO)mData;
            ASObject param = new ASObject();
            // A CollectInfoVO whose type is neither "item" nor "treasure" sends no request, but
            // the popup still closes below.
            if (cvo.type == "item")
            {
                param["itemid"] = cvo.id;
                EquipBuffModel model = ModelManager.GetModel<EquipBuffModel>();
                model.DoGetActivationItemRequest(param);
            }

            if (cvo.type == "treasure")
            {
                param["treasureid"] = cvo.id;
                TreasureBuffModel model = ModelManager.GetModel<TreasureBuffModel>();
                model.DoGetActivationTreasureRequest(param);
            }
        }

        // The popup hides right after sending, without waiting for the reply.
        gameObject.SetActive(false);
    }

    protected override void CommitData()
    {
        // Both branches fill the same six labels and differ only in where the quality, name and
        // kind text come from.
        if (mData is DaoHengHeroValue)
        {
            DaoHengHeroValue vo = (DaoHengHeroValue)mData;

            // GetColorStr gives an NGUI colour tag and [-] closes it, so only the quality number
            // and "Star" take the quality colour. For example, quality 4 shows "4 Star" in colour,
            // followed by "Hero" in the default colour.
            mLblDesc.text = "You will activate" + ColorConfig.GetColorStr(vo.quality) + vo.quality + " Star[-]Hero";
            mLblDesc.MakePixelPerfect();

            mLblName.text = ColorConfig.GetColorStr(vo.quality) + XmlModel.Get<XmlHero>(vo.hero_id).name;
            mLblName.MakePixelPerfect();

            // The cost item name and the silver resource name come from the fixed config ids 12093
            // and 99901. HeroBuffController.CreateData matches these same ids when it fills
            // need_num and sliver.
            mLblItem.text = XmlModel.Get<XmlItemDirect>(12093).name;
            mLblItem.MakePixelPerfect();

            // need_num and sliver are not read from config here; they were already set on the
            // value object before it reached this popup.
            mLblNum.text = "[00ff00]" + vo.need_num + "";
            mLblNum.MakePixelPerfect();

            mLblSliver.text = XmlModel.Get<XmlResourceBaseCell>(99901).name;
            mLblSliver.MakePixelPerfect();

            mLblSliverNum.text = "[ffff00]" + vo.sliver;
            mLblSliverNum.MakePixelPerfect();
        }

        if (mData is CollectInfoVO)
        {
            CollectInfoVO vo = (CollectInfoVO)mData;

            // These defaults remain when type is neither "item" nor "treasure", which gives
            // quality 0 and empty name and kind text.
            int quality = 0;
            string type = string.Empty;
            string name = string.Empty;

            if (vo.type == "item")
            {
                XmlItemArm xe = XmlModel.Get<XmlItemArm>(vo.id);
                quality = xe.quality;
                type = "Equip";
                name = xe.name;
            }

            if (vo.type == "treasure")
            {
                XmlItemTreasure xt = XmlModel.Get<XmlItemTreasure>(vo.id);
                quality = xt.quality;
                type = "Treasure";
                name = xt.name;
            }

            mLblDesc.text = "You will activate" + ColorConfig.GetColorStr(quality) + quality + " Star[-]" + type;
            mLblDesc.MakePixelPerfect();

            mLblName.text = ColorConfig.GetColorStr(quality) + name;
            mLblName.MakePixelPerfect();

            mLblItem.text = XmlModel.Get<XmlItemDirect>(12093).name;
            mLblItem.MakePixelPerfect();

            mLblNum.text = "[00ff00]" + vo.need_num + "";
            mLblNum.MakePixelPerfect();

            mLblSliver.text = XmlModel.Get<XmlResourceBaseCell>(99901).name;
            mLblSliver.MakePixelPerfect();

            mLblSliverNum.text = "[ffff00]" + vo.sliver;
            mLblSliverNum.MakePixelPerfect();
        }
    }
}
