/// <summary>
/// A member of the player's team; on the player's own row with pri 1, "FightBtn" raises
/// "Copy_team_go_fight".
/// </summary>
public class ArmyCopySmallTeamItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "FightBtn").onClick, OnFight);
        base.Start();
    }

    private void OnFight()
    {
        eventHandler(AppEvent.Copy_team_go_fight, null);
    }

    protected override void CommitData()
    {
        FamilySmallTeamValue val = (FamilySmallTeamValue)mData;
        UnityHelper.GetLabel(transform, "Name").text = val.nickname;
        UnityHelper.GetLabel(transform, "Level").text = "LV." + val.level;
        UnityHelper.GetObject(transform, "FightBtn").SetActive(val.pri == 1 && val.userid == GlobalModel.GetUser().id);
    }
}
