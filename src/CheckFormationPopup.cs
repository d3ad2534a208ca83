using UnityEngine;

/// <summary>
/// The popup that opens from a player of a ranking, from the "CheckFormationPopup" prefab (Common):
/// the player's id in "UserId"; "Close" closes it.
/// </summary>
public class CheckFormationPopup : UIScriptBehaviour
{
    public static void Show(object userId)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("CheckFormationPopup")) as GameObject;
        UnityHelper.GetLabel(go, "UserId").text = "Player " + userId;
        EventDelegate.Add(UnityHelper.GetButton(go, "Close").onClick, () => PopupManager.RemovePopup(go));
        PopupManager.AddPopup(go, true, true);
    }
}
