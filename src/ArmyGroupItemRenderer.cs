/// <summary>
/// A faction of the list for a player in none: "Info/ApplyBtn" applies to join it ("Apply_family")
/// or, once applied, cancels the application ("Cance_apply_family").
/// </summary>
public class ArmyGroupItemRenderer : ArmyGroupListItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Info/ApplyBtn").onClick, OnApply);
        base.Start();
    }

    protected override void CommitData()
    {
        base.CommitData();
        UnityHelper.GetLabel(transform, "Info/ApplyBtn/Label").text = ((FamilyInfoValue)mData).apply == 1 ? "Cancel" : "Apply";
    }

    private void OnApply()
    {
        AudioManager.PlayButtonSound();
        FamilyInfoValue val = (FamilyInfoValue)mData;
        eventHandler(val.apply == 1 ? "Cance_apply_family" : "Apply_family", val.id);
    }
}
