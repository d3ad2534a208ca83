/*
 * Show instantiates the common GenuineAlert prefab as a popup, sets up both buttons and the
 * message, and then hands over the genuine as Data. CommitData fills in the name, level and
 * attribute from the genuine's XmlZhenqi row. Either button removes the popup and passes its
 * lower-cased name with the genuine to the callback.
 */
using UnityEngine;

/// <summary>
/// The details of a genuine; "Yes" (only when showYes) and "No" close it and hand "yes" or "no"
/// with the genuine to the callback.
/// </summary>
public class GenuineAlert : UIScriptBehaviour
{
    /// <summary>
    /// May be null; Close checks for that before calling it.
    /// </summary>
    private TypeEventHandler mCallback;

    public static void Show(GenuineValue genuine, TypeEventHandler callback, string yesLabel, string noLabel, bool showYes, string message)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("GenuineAlert")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        GenuineAlert alert = go.GetComponent<GenuineAlert>();
        alert.mCallback = callback;
        alert.SetButton("Yes", yesLabel, showYes);
        alert.SetButton("No", noLabel, true);
        UnityHelper.GetLabel(go, "Message").text = message;
        alert.Data = genuine;
    }

    private void SetButton(string name, string label, bool shown)
    {
        UIButton button = UnityHelper.GetButton(transform, name);
        button.gameObject.SetActive(shown);
        UnityHelper.GetLabel(button, "Label").text = label;
        // The lambda captures name, so "Yes" reports "yes" and "No" reports "no"; a hidden Yes
        // button still gets its handler.
        EventDelegate.Add(button.onClick, delegate { Close(name.ToLower()); });
    }

    protected override void CommitData()
    {
        GenuineValue genuine = mData as GenuineValue;
        XmlZhenqi xml = XmlModel.Get<XmlZhenqi>(genuine.item_id);
        UnityHelper.GetLabel(transform, "Name").text = xml.name;
        UnityHelper.GetLabel(transform, "Level").text = "Lv." + genuine.level;
        // The minor display text followed by SetBaseAttrl's text for base_attrl at the genuine's
        // level.
        UnityHelper.GetLabel(transform, "Attribute").text = xml.minor_display + UIFormationBackupGenuineRenderer.SetBaseAttrl(xml.base_attrl, genuine.level);
    }

    private void Close(string type)
    {
        // The popup goes first, and only then does the callback get the type and the genuine.
        PopupManager.RemovePopup(gameObject);
        if (mCallback != null)
        {
            mCallback(type, mData);
        }
    }
}
