using UnityEngine;

/// <summary>
/// A message box with the buttons "Buttons/Yes" (OK or YES) and "Buttons/No" (CANCEL or NO); a
/// button closes it and hands onClose CloseAlertType.OK or CANCLE.
/// </summary>
public class Alert : MonoBehaviour
{
    private CloseEventHandler mOnClose;

    public static Alert Show(string msg, string title = "", uint type = AlertType.OK, Transform parent = null, CloseEventHandler onClose = null)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("Alert")) as GameObject;
        Alert alert = go.GetComponent<Alert>();
        alert.mOnClose = onClose;
        UnityHelper.GetLabel(go, "Title").text = title;
        UnityHelper.GetLabel(go, "Message").text = msg;
        alert.SetButton("Buttons/Yes", type & (AlertType.OK | AlertType.YES), (type & AlertType.OK) != 0 ? "OK" : "Yes", CloseAlertType.OK);
        alert.SetButton("Buttons/No", type & (AlertType.CANCEL | AlertType.NO), (type & AlertType.CANCEL) != 0 ? "Cancel" : "No", CloseAlertType.CANCLE);
        PopupManager.AddPopup(go, true, true, parent);
        return alert;
    }

    public string LabelYes
    {
        set { UnityHelper.GetLabel(this, "Buttons/Yes/Label").text = value; }
    }

    private void SetButton(string path, uint shown, string label, CloseAlertType detail)
    {
        UIButton button = UnityHelper.GetButton(this, path);
        button.gameObject.SetActive(shown != 0);
        UnityHelper.GetLabel(button, "Label").text = label;
        EventDelegate.Add(button.onClick, delegate { Close((uint)detail); });
    }

    private void Close(uint detail)
    {
        PopupManager.RemovePopup(gameObject);
        if (mOnClose != null)
        {
            mOnClose(detail);
        }
    }
}

/// <summary>
/// A short notice from the "LabelAlert" prefab (Common): the message in "Label", gone after 2 s.
/// </summary>
public static class LabelAlert
{
    public static void Show(string msg, Transform parent = null)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("LabelAlert")) as GameObject;
        UnityHelper.GetLabel(go, "Label").text = msg;
        PopupManager.AddPopup(go, true, true, parent);
        UIDelayCall.Begin(go, 2f, delegate { PopupManager.RemovePopup(go); });
    }
}

/// <summary>
/// The "connecting" popup from the "ConnectAlert" prefab (Common), shown until Hide.
/// </summary>
public static class ConnectAlert
{
    private static GameObject mPopup;

    public static void Show(bool modal)
    {
        if (mPopup == null)
        {
            mPopup = Object.Instantiate(AssetManager.LoadAtCommon("ConnectAlert")) as GameObject;
            UnityHelper.GetLabel(mPopup, "Label").text = "Connecting...";
            PopupManager.AddPopup(mPopup, true, modal);
        }
    }

    public static void Hide()
    {
        if (mPopup != null)
        {
            PopupManager.RemovePopup(mPopup);
            mPopup = null;
        }
    }
}
