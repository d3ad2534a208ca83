/// <summary>
/// The explanation of a faction dungeon stage (Data: its XmlBpDungeon); "CloseBtn" hides it.
/// </summary>
public class ArmyCopyExplainWin : UIScriptBehaviour
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "CloseBtn").onClick, OnClose);
        base.Start();
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }

    protected override void CommitData()
    {
        XmlBpDungeon xbd = mData as XmlBpDungeon;
        if (xbd != null)
        {
            UnityHelper.GetLabel(transform, "Name").text = xbd.name;
            UnityHelper.GetLabel(transform, "Desc").text = xbd.desc;
        }
    }
}
