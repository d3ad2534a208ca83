using System.Collections;
using UnityEngine;

/// <summary>
/// A reward popup that only shows what a chest holds, with a description ("Desc") and a progress
/// line ("Info") under its title.
/// </summary>
public class RewardPreviewPopup : RewardPopup
{
    private string mDesc;
    private string mInfo;

    public static void Show(object reward, string title, string desc = "", string info = "")
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("RewardPreviewPopup")) as GameObject;
        RewardPreviewPopup popup = go.GetComponent<RewardPreviewPopup>();
        popup.mDesc = desc;
        popup.mInfo = info;
        popup.Open();
        popup.TitleString = title;
        popup.Data = reward as IList;
    }

    protected override void CommitData()
    {
        base.CommitData();
        UnityHelper.GetLabel(transform, "Desc").text = mDesc;
        UnityHelper.GetLabel(transform, "Info").text = mInfo;
    }
}
