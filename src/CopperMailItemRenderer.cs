/*
 * Fills one mail row of a list from a CopperMailVO. Start looks up the three labels, the look
 * button and the two alternative containers, Mail and MoreType. It blanks the labels and hides the
 * button and both containers. CommitData then casts mData to CopperMailVO. A moreType of zero
 * shows the Mail container, and any other value shows MoreType instead. The description, title and
 * time labels are written and resized. Pressing the look button plays the button sound and passes
 * "ClickBattleKey" with the row's data to eventHandler.
 */
using UnityEngine;

public class CopperMailItemRenderer : UIItemRenderer
{
    private UILabel mLblDesc;
    private UILabel mLblTittle;
    private UILabel mLblTime;
    private UIButton mBtn;
    private Transform mMoreType;
    private Transform mMail;

    protected override void Start()
    {
        mLblDesc = UnityHelper.GetLabel(this.transform, "Mail/InfoLabel");
        mLblDesc.text = string.Empty;
        mLblDesc.MakePixelPerfect();

        mLblTittle = UnityHelper.GetLabel(this.transform, "Mail/DesLabel");
        mLblTittle.text = string.Empty;
        mLblTittle.MakePixelPerfect();

        mLblTime = UnityHelper.GetLabel(this.transform, "Mail/DayLabel");
        mLblTime.text = string.Empty;
        mLblTime.MakePixelPerfect();

        mBtn = UnityHelper.GetButton(this.transform, "Mail/LookBtn");
        EventDelegate.Add(mBtn.onClick, OnClickBtn);
        // The button stays hidden until CommitData finds a non-empty battle_key.
        mBtn.gameObject.SetActive(false);

        mMail = this.transform.Get<Transform>("Mail");
        mMail.gameObject.SetActive(false);

        mMoreType = this.transform.Get<Transform>("MoreType");
        mMoreType.gameObject.SetActive(false);

        base.Start();
    }

    private void OnClick()
    {
        AudioManager.PlayButtonSound();
        if (eventHandler != null)
            eventHandler("ClickBattleKey", mData);
    }

    private void OnClickBtn()
    {
        OnClick();
    }

    protected override void CommitData()
    {
        base.CommitData();

        CopperMailVO vo = (CopperMailVO)mData;

        if (vo.moreType == 0)
        {
            mMoreType.gameObject.SetActive(false);
            mMail.gameObject.SetActive(true);
        }
        else
        {
            mMoreType.gameObject.SetActive(true);
            mMail.gameObject.SetActive(false);
        }
        mLblDesc.text = vo.text;
        mLblDesc.MakePixelPerfect();

        mLblTittle.text = vo.mtitle;
        mLblTittle.MakePixelPerfect();

        mLblTime.text = vo.time_str;
        mLblTime.MakePixelPerfect();

        // A null battle_key does not equal string.Empty, so a null key shows the button too.
        if (vo.battle_key == string.Empty)
            mBtn.gameObject.SetActive(false);
        else
            mBtn.gameObject.SetActive(true);

    }

}
