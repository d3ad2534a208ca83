/*
 * Casts mData to a FamilyMemberInfoValue to fill the row's labels, and sends that same mData along
 * with the event when the row is tapped.
 */
using AppDLL;

/// <summary>
/// A faction member: name, level and rank; a tap raises "Click_military_affairs".
/// </summary>
public class FamilyMemberItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        FamilyMemberInfoValue val = (FamilyMemberInfoValue)mData;
        UnityHelper.GetLabel(transform, "Name").text = val.nickname;
        UnityHelper.GetLabel(transform, "Level").text = "LV." + val.level;
        // Any family_place other than 1 or 2, including 0, shows as Member.
        UnityHelper.GetLabel(transform, "Place").text = val.family_place == 1 ? "Leader" : val.family_place == 2 ? "Vice Leader" : "Member";
    }

    private void OnClick()
    {
        AudioManager.PlayButtonSound();
        eventHandler("Click_military_affairs", mData);
    }
}
