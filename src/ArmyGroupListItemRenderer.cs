/// <summary>
/// A faction of the faction list: name, level, members and leader. The last row (id 0) is the
/// "More" button, which raises "Get_more_family".
/// </summary>
public class ArmyGroupListItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "More").onClick, OnMore);
        base.Start();
    }

    private void OnMore()
    {
        eventHandler("Get_more_family", null);
    }

    protected override void CommitData()
    {
        FamilyInfoValue val = (FamilyInfoValue)mData;
        UnityHelper.GetObject(transform, "More").SetActive(val.id == 0);
        UnityHelper.GetObject(transform, "Info").SetActive(val.id != 0);
        UnityHelper.GetLabel(transform, "Info/Name").text = val.name;
        UnityHelper.GetLabel(transform, "Info/Level").text = "LV." + val.level;
        UnityHelper.GetLabel(transform, "Info/Num").text = val.num + "/" + val.max_num;
        UnityHelper.GetLabel(transform, "Info/Leader").text = val.leader;
    }
}
