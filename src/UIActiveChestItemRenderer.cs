/// <summary>
/// Activeness chest of the tasks screen: the activeness it needs (its id) and its state; a chest
/// that can be opened sends "Active_receive_award" with its id.
/// </summary>
public class UIActiveChestItemRenderer : UIItemRenderer
{
    private UILabel mNumLabel;
    private UIButton mBtn;
    private UISprite mBox;

    protected override void Start()
    {
        mNumLabel = UnityHelper.GetLabel(transform, "NumLabel");
        mBtn = UnityHelper.GetButton(transform, "Box");
        mBox = mBtn.GetComponent<UISprite>();
        EventDelegate.Add(mBtn.onClick, OnClick);
        base.Start();
    }

    protected override void CommitData()
    {
        List_taskValue chest = mData as List_taskValue;
        if (chest == null)
        {
            return;
        }
        mNumLabel.text = chest.id.ToString();
        mBox.spriteName = chest.finish == 2 ? "box_open" : "box";
        mBtn.isEnabled = chest.finish == 1;
    }

    private void OnClick()
    {
        eventHandler.Invoke("Active_receive_award", (mData as List_taskValue).id);
    }
}
