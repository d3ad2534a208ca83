/// <summary>
/// One day of the top-up giveaway's day list (Data: RechargeRelaxAccListValue): its day and
/// whether its gift was received.
/// </summary>
public class UIRechargeRelaxRewardItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        RechargeRelaxAccListValue value = mData as RechargeRelaxAccListValue;
        if (value != null)
        {
            UnityHelper.GetLabel(transform, "Day").text = "No." + value.day + "-Day";
            UnityHelper.GetObject(transform, "Received").SetActive(value.has == 2);
        }
    }
}
