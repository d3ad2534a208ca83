using UnityEngine;

/// <summary>
/// The top-up window that other screens open to send the player to top up; "BtnClose" closes it
/// and calls the handler given to Show, so the screen can ask again for what the top-up changed.
/// </summary>
public class RechargePopup : UIScriptBehaviour
{
    private EventHandler mCloseHandler;

    public static void Show(int type, EventHandler onClose)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("RechargePopup")) as GameObject;
        RechargePopup popup = go.GetComponent<RechargePopup>();
        popup.mCloseHandler = onClose;
        PopupManager.AddPopup(go, true, true);
    }

    protected override void Start()
    {
        UnityHelper.GetLabel(transform, "Title").text = "Top-up";
        EventDelegate.Add(UnityHelper.GetButton(transform, "BtnClose").onClick, OnClose);
        base.Start();
    }

    private void OnClose()
    {
        PopupManager.RemovePopup(gameObject);
        if (mCloseHandler != null)
        {
            mCloseHandler(this);
        }
    }
}
