/// <summary>
/// A demon to catch, with the "Target" mark when it is a target demon.
/// </summary>
public class UIGhostChooseItemRenderer : UIGhostItemRenderer
{
    protected override string Mark
    {
        get { return "Target"; }
    }

    protected override void CommitData()
    {
        GhostChooseValue value = (GhostChooseValue)mData;
        Show(value.targetid, value.status);
    }
}
