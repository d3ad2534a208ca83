/// <summary>
/// Achievement row of the tasks screen: title, text, the current tier and one button ("Go",
/// "Receive" or "Received").
/// </summary>
public class UIAchievementItemRenderer : UIDailyTasksItemRenderer
{
    protected override void ShowTask(List_taskValue task)
    {
        XmlAchievement xml = XmlModel.Get<XmlAchievement>(task.id);
        mTitleLabel.text = xml.title;
        UnityHelper.GetLabel(transform, "InfoLabel").text = xml.achievement_info + " (" + task.num + ")";
    }

    protected override void OnClick()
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
