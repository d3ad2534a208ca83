/// <summary>
/// Daily task row of the tasks screen: title, progress and one button ("Go", "Receive" or "Received").
/// </summary>
public class UIDailyTasksItemRenderer : UIItemRenderer
{
    /// <summary>
    /// Protected so the achievement row's ShowTask can fill the title.
    /// </summary>
    protected UILabel mTitleLabel;
    private UIButton mBtn;
    private UILabel mBtnLabel;

    protected override void Start()
    {
        mTitleLabel = UnityHelper.GetLabel(transform, "TitleLabel");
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
        ShowTask(task);
        // finish 0 shows "Go", 1 shows "Receive" and any other value shows "Received", but only 2
        // disables the button.
        mBtnLabel.text = task.finish == 0 ? "Go" : task.finish == 1 ? "Receive" : "Received";
        mBtn.isEnabled = task.finish != 2;
    }

    /// <summary>
    /// The achievement row overrides this. Here progress reads like "3/5", from task.num over
    /// need_num.
    /// </summary>
    protected virtual void ShowTask(List_taskValue task)
    {
        XmlEveryday xml = XmlModel.Get<XmlEveryday>(task.id);
        mTitleLabel.text = xml.title;
        UnityHelper.GetLabel(transform, "NumLabel").text = task.num + "/" + xml.need_num;
    }

    /// <summary>
    /// finish 1 asks the owner to claim the reward for the task. finish 0 sends the task's
    /// XmlEveryday row so the owner can open its module. Any other value sends nothing.
    /// </summary>
    protected virtual void OnClick()
    {
        List_taskValue task = mData as List_taskValue;
        if (task.finish == 1)
        {
            eventHandler.Invoke("Receive_awards", task);
        }
        else if (task.finish == 0)
        {
            eventHandler.Invoke("Jump_module", XmlModel.Get<XmlEveryday>(task.id));
        }
    }
}
