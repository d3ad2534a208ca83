using UnityEngine;

/// <summary>
/// Renames the player with a rename card: the new name typed in "Input"; "Confirm" sends it
/// (BagModel.DoChangeName) and closes once the server has renamed; "Close" closes it.
/// </summary>
public class ChangeNamePopup : UIScriptBehaviour
{
    private BagModel mModel;

    public static void Show()
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("ChangeNamePopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
    }

    protected override void Start()
    {
        mModel = ModelManager.GetModel<BagModel>();
        mModel.AddObserver("ChangeNameSucceed", OnClose);
        UIInput input = UnityHelper.Get<UIInput>(transform, "Input");
        EventDelegate.Add(UnityHelper.GetButton(transform, "Confirm").onClick, delegate { mModel.DoChangeName(input.value); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, delegate { OnClose(null); });
        base.Start();
    }

    private void OnClose(object data)
    {
        mModel.RemoveObserver("ChangeNameSucceed", OnClose);
        PopupManager.RemovePopup(gameObject);
    }
}
