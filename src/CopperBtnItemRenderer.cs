/// <summary>
/// A button of the peach tree popup (Data {type: normal occupy, special extend, cancel give up;
/// num: the ingot price}); a click raises ITEM_CLICK with its data.
/// </summary>
public class CopperBtnItemRenderer : UIItemRenderer
{
    public static string ITEM_CLICK = "ClickCopperBtn";

    protected override void CommitData()
    {
        string type = (string)((ASObject)mData)["type"];
        UnityHelper.GetLabel(transform, "Label").text = type == "normal" ? "Occupy" : type == "special" ? "Extend" : "Give up";
    }

    private void OnClick()
    {
        AudioManager.PlayButtonSound();
        eventHandler(ITEM_CLICK, mData);
    }
}
