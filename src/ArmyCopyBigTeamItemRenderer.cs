/// <summary>
/// An open team of a dungeon stage: its leader and size; "JoinBtn" raises "Join_copy_team".
/// </summary>
public class ArmyCopyBigTeamItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "JoinBtn").onClick, OnJoin);
        base.Start();
    }

    private void OnJoin()
    {
        eventHandler(AppEvent.Join_copy_team, ((FamilyBigTeamValue)mData).team_id);
    }

    protected override void CommitData()
    {
        FamilyBigTeamValue val = (FamilyBigTeamValue)mData;
        UnityHelper.GetLabel(transform, "Name").text = val.nickname;
        UnityHelper.GetLabel(transform, "Num").text = val.cur_num + "/" + val.max_num;
    }
}
