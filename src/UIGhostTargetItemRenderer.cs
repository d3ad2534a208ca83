/// <summary>
/// A target demon, with the "Catched" mark once caught.
/// </summary>
public class UIGhostTargetItemRenderer : UIGhostItemRenderer
{
    protected override string Mark
    {
        get { return "Catched"; }
    }

    protected override void CommitData()
    {
        GhostTargetValue value = (GhostTargetValue)mData;
        Show(value.target, value.status);
    }
}
