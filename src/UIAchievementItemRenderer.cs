/// <summary>
/// Achievement row of the tasks screen: title, text and the current tier (num), and one button:
/// "Go" (a dungeon achievement: "Jump_Dungeon_module" with the task; else "Jump_module" with the
/// XmlAchievement row), "Receive" ("Receive_achievement_awards" with the task) or "Received".
/// </summary>
public class UIAchievementItemRenderer : UIItemRenderer
{
    private UILabel mTitleLabel;
    private UILabel mInfoLabel;
    private UIButton mBtn;
    private UILabel mBtnLabel;

    protected override void Start()
    {
        mTitleLabel = UnityHelper.GetLabel(transform, "TitleLabel");
        mInfoLabel = UnityHelper.GetLabel(transform, "InfoLabel");
        mBtn = UnityHelper.GetButton(transform, "Btn");
        mBtnLabel = UnityHelper.GetLabel(mBtn, "Label");
        EventDelegate.Add(mBtn.onClick, OnClick);
        base.Start();
    }

    protected override void CommitData()
    {
        List_taskValue task = mData as List_taskValue;
        if (task == null)
        {
            return;
        }
        XmlAchievement xml = XmlModel.Get<XmlAchievement>(task.id);
        mTitleLabel.text = xml.title;
        mInfoLabel.text = xml.achievement_info + " (" + task.num + ")";
        mBtnLabel.text = task.finish == 0 ? "Go" : task.finish == 1 ? "Receive" : "Received";
        mBtn.isEnabled = task.finish != 2;
    }

    private void OnClick()
    {
        List_taskValue task = mData as List_taskValue;
        XmlAchievement xml = XmlModel.Get<XmlAchievement>(task.id);
        if (task.finish == 1)
        {
            eventHandler.Invoke("Receive_achievement_awards", task);
        }
        else if (task.finish == 0 && xml.module_name == "Dungeon")
        {
            eventHandler.Invoke("Jump_Dungeon_module", task);
        }
        else if (task.finish == 0)
        {
            eventHandler.Invoke("Jump_module", xml);
        }
    }
}
