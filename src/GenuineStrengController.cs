/*
 * Show instantiates the prefab from the Genuine module and stores the genuine and the callback
 * before adding it as a popup. Start reads the stored genuine to fill in the name and level
 * labels, so both values must be in place before Start runs. Closing removes the popup and reports
 * a cancel to the optional callback.
 */
using UnityEngine;

/// <summary>
/// The upgrade window of a genuine: "Name" and "Level"; "Close" closes it and calls onClose.
/// </summary>
public class GenuineStrengController : Controller
{
    private GenuineValue mGenuine;
    private CloseEventHandler mOnClose;

    public static void Show(GenuineValue genuine, CloseEventHandler onClose)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtModule("GenuineStreng", "Genuine")) as GameObject;
        GenuineStrengController window = go.GetComponent<GenuineStrengController>();
        window.mGenuine = genuine;
        window.mOnClose = onClose;
        PopupManager.AddPopup(go, true, true);
    }

    protected override void Start()
    {
        UnityHelper.GetLabel(transform, "Name").text = XmlModel.Get<XmlZhenqi>(mGenuine.item_id).name;
        UnityHelper.GetLabel(transform, "Level").text = "Lv." + mGenuine.level;
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, OnClose);
    }

    private void OnClose()
    {
        PopupManager.RemovePopup(gameObject);
        if (mOnClose != null)
        {
            // Reports CloseAlertType.CANCLE as a uint; no other close type is sent from here.
            mOnClose((uint)CloseAlertType.CANCLE);
        }
    }
}
