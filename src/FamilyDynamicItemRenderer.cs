/// <summary>
/// An event of the faction's history and its time.
/// </summary>
public class FamilyDynamicItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        FamilyDynamicValue val = (FamilyDynamicValue)mData;
        UnityHelper.GetLabel(transform, "Label").text = val.content;
        UnityHelper.GetLabel(transform, "TimeLabel").text = val.time_str;
    }
}
