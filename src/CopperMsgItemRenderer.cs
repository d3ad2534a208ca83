/*
 * Fills one message row. Start finds the InfoLabel and DayLabel children and blanks them.
 * CommitData casts mData to CopperMsgVO, writes its time_str and message into those labels and
 * resizes each one.
 */
using UnityEngine;


public class CopperMsgItemRenderer : UIItemRenderer
{
    private UILabel mLblDesc;
    private UILabel mLblTime;

    protected override void Start()
    {
        mLblDesc = UnityHelper.GetLabel(this.transform, "InfoLabel");
        mLblDesc.text = string.Empty;
        mLblDesc.MakePixelPerfect();

        mLblTime = UnityHelper.GetLabel(this.transform, "DayLabel");
        mLblTime.text = string.Empty;
        mLblTime.MakePixelPerfect();

        base.Start();
    }

    protected override void CommitData()
    {
        base.CommitData();

        CopperMsgVO vo = (CopperMsgVO)mData;

        mLblTime.text = vo.time_str;
        mLblTime.MakePixelPerfect();

        mLblDesc.text = vo.message;
        mLblDesc.MakePixelPerfect();

    }
}
