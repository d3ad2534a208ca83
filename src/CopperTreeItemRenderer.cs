/// <summary>
/// A peach tree of the orchard page: its kind ("Item" copper_&lt;type&gt;) and its occupant or
/// "Free"; a tap raises "ClickCopperItem" with it.
/// </summary>
public class CopperTreeItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        CopperPageInfoVO vo = (CopperPageInfoVO)mData;
        UnityHelper.GetSprite(transform, "Item").spriteName = "copper_" + vo.type + (vo.cuser_id != 0 ? "a" : string.Empty);
        UnityHelper.GetLabel(transform, "Label").text = vo.cuser_id != 0 ? vo.nickname : "Free";
    }

    private void OnClick()
    {
        AudioManager.PlayButtonSound();
        eventHandler(CopperUserInfoItemRenderer.ITEM_CLICK, mData);
    }
}
