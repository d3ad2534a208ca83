/// <summary>
/// The notice of a newly opened feature (Data, its XmlOpenConditions row): its name ("Name");
/// "Close" takes it down and calls onClose.
/// </summary>
public class GuidePopup : UIScriptBehaviour
{
    public VoidEventHandler onClose;

    private void Awake()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, OnClose);
    }

    protected override void CommitData()
    {
        XmlOpenConditions open = mData as XmlOpenConditions;
        gameObject.SetActive(open != null);
        if (open != null)
        {
            UnityHelper.GetLabel(transform, "Name").text = open.name;
        }
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
        if (onClose != null)
        {
            onClose();
        }
    }
}
