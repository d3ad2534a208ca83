/*
 * Builds a help popup that explains the two ways to get the Dragon Ball and offers a button for
 * each. Start finds the labels and buttons under Canvas, sets their text, widens each button
 * sprite to fit its new caption, and wires the click handlers. Each navigation handler checks the
 * level gate in the open-conditions table before leaving.
 */
using UnityEngine;

public class DragonBossBattleHelp : UIScriptBehaviour 
{
    private UILabel mLblTittle;
    private UILabel mLblDesc;
    private UIButton mBtnLeft;
    private UIButton mBtnRight;
    private UIButton mBtnClose;

    protected override void Start()
    {
        mLblTittle = UnityHelper.GetLabel(transform, "Canvas/LabelTittle");
        mLblTittle.text = "[ffff00]How to obtain the Dragon Ball?？";
        mLblTittle.MakePixelPerfect();

        mLblDesc = UnityHelper.GetLabel(transform, "Canvas/LabelDesc");
        mLblDesc.text = "By participating[00ff00]Explore Wonderland[-]or[00ff00]Seize Dragon Ball[-]can obtain the Dragon Ball.";
        mLblDesc.MakePixelPerfect();
        mBtnLeft = UnityHelper.GetButton(transform, "Canvas/BtnNo");
        UILabel mLabel = mBtnLeft.GetComponentInChildren<UILabel>();
        mLabel.text = "Go to Explore Wonderland";
        mLabel.MakePixelPerfect();
        // The width is read after MakePixelPerfect, so it reflects the new caption; 50 pixels of
        // padding are added, so a 200-wide label gives a 250-wide button.
        mBtnLeft.GetComponent<UISprite>().width = mLabel.width + 50;
        EventDelegate.Add(mBtnLeft.onClick, OnClickLeft);

        mBtnRight = UnityHelper.GetButton(transform, "Canvas/BtnYes");
        UILabel mLabe2 = mBtnRight.GetComponentInChildren<UILabel>();
        mLabe2.text = "Go to Seize Dragon Ball";
        mLabe2.MakePixelPerfect();
        mBtnRight.GetComponent<UISprite>().width = mLabe2.width + 50;
        EventDelegate.Add(mBtnRight.onClick, OnClickRigth);

        mBtnClose = UnityHelper.GetButton(transform, "Canvas/BtnClose");
        EventDelegate.Add(mBtnClose.onClick, OnClickClose);

        base.Start();
    }

    private void OnClickLeft()
    {
        XmlOpenConditions condition = XmlModel.Get<XmlOpenConditions>("Explore");
        // A missing condition entry counts as unlocked. The feature is blocked only while the
        // required level is above the user's level, so an equal level passes.
        if (condition != null && condition.open_point > GlobalModel.GetUser().level)
        {
            // The blocked message comes from the same condition row and ends the handler without
            // navigating.
            LabelAlert.Show(condition.point_out, null);
            return;
        }

        ModuleManager.Show("Explore");
    }

    private void OnClickRigth()
    {
        XmlOpenConditions condition = XmlModel.Get<XmlOpenConditions>("GrabPearl");
        if (condition != null && condition.open_point > GlobalModel.GetUser().level)
        {
            LabelAlert.Show(condition.point_out, null);
            return;
        }
        // These static values are stored before OnOpenSelfFamily runs, so they are already set
        // when that call opens the faction view.
        ArmyGroupModel.ShowType = 5;
        ArmyGroupModel.activity_type = "GrabPearl";
        ArmyGroupModel model = ModelManager.GetModel<ArmyGroupModel>() as ArmyGroupModel;
        model.OnOpenSelfFamily();
    }

    private void OnClickClose()
    {
        // Closing only deactivates the object; the handlers stay wired, so the popup can be shown
        // again.
        gameObject.SetActive(false);
    }

    protected override void CommitData()
    {
    }
}
