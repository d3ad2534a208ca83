/// <summary>
/// A row of the peach tree popup: "Tittle" and "Desc"; the time row (index 2) shows the time left.
/// </summary>
public class CopperInfoItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        ASObject data = (ASObject)mData;
        UnityHelper.GetLabel(transform, "Tittle").text = (string)data["tittle"];
        UnityHelper.GetLabel(transform, "Desc").text = (int)data["index"] == 2 ? TimeHelper.GetString((int)data["end"]) : data["desc"].ToString();
    }
}
