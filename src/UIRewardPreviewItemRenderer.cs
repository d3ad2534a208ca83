/// <summary>
/// One day's chest in the top-up giveaway's preview list (Data: RechargeRelaxAccListValue); its
/// button hands the day to the list as "Preview_box".
/// </summary>
public class UIRewardPreviewItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Preview").onClick, OnClickPreview);
        base.Start();
    }

    private void OnClickPreview()
    {
        eventHandler("Preview_box", mData);
    }

    protected override void CommitData()
    {
        RechargeRelaxAccListValue value = mData as RechargeRelaxAccListValue;
        if (value != null)
        {
            UnityHelper.GetLabel(transform, "Label").text = "No." + value.day + "-Day chest";
        }
    }
}
