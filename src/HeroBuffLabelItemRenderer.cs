/*
 * Shows one summed bonus row: the attribute name from the ASObject key "val" and its green total
 * from "num", both strings built by HeroBuffController.CreatSumBuff.
 */
using UnityEngine;

public class HeroBuffLabelItemRenderer : UIItemRenderer
{
    private UILabel mLabel;
    private UILabel mLblNum;

    protected override void Start()
    {
        mLabel = UnityHelper.GetLabel(transform, "Label");
        mLblNum = UnityHelper.GetLabel(mLabel, "LabelNum");
        base.Start();
    }

    protected override void CommitData()
    {
        base.CommitData();

        ASObject temp = (ASObject)mData;
        string val = (string)temp["val"];
        mLabel.text = val;
        mLabel.MakePixelPerfect();

        string num = (string)temp["num"];
        mLblNum.text = num;
        mLblNum.MakePixelPerfect();
    }
}
