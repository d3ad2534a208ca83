/// <summary>
/// A faction dungeon stage: its name and open teams; a tap opens its team room
/// ("Open_copy_team_win"), "RewardBtn" its possible drops ("Open_copy_reward_win").
/// </summary>
public class ArmyCopyItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "RewardBtn").onClick, OnReward);
        base.Start();
    }

    private void OnReward()
    {
        eventHandler(AppEvent.Open_copy_reward_win, mData);
    }

    protected override void CommitData()
    {
        FamilyFubenListValue val = (FamilyFubenListValue)mData;
        XmlBpDungeon xbd = XmlModel.Get<XmlBpDungeon>(val.fuid);
        UnityHelper.GetLabel(transform, "Name").text = xbd.name;
        UnityHelper.GetLabel(transform, "Num").text = "Teams: " + val.num;
    }

    private void OnClick()
    {
        AudioManager.PlayButtonSound();
        eventHandler(AppEvent.Open_copy_team_win, mData);
    }
}
