using UnityEngine;

/// <summary>
/// The drop search popup: "Info" tells where the entry with the given XmlDropSearch id is found;
/// "Close" closes it.
/// </summary>
public class ChartDropSearchController : Controller
{
    public static void Show(object id)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("ChartDropSearch")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        UnityHelper.GetLabel(go, "Info").text = XmlModel.Get<XmlDropSearch>(id).info;
        EventDelegate.Add(UnityHelper.GetButton(go, "Close").onClick, delegate { PopupManager.RemovePopup(go); });
    }
}
