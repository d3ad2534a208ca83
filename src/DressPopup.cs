/*
 * Shows a dress's XmlDress name and info, looked up by its item_id, with its level prefixed by
 * "Lv.". Show instantiates the common DressPopup prefab, adds it through PopupManager and then
 * sets Data; Back removes the popup.
 */
using UnityEngine;

/// <summary>
/// The details of a dress (an EquipDressValue): "Name", "Level" and "Info"; "Back" closes it.
/// </summary>
public class DressPopup : UIScriptBehaviour
{
    public static void Show(EquipDressValue dress, int type)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("DressPopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        go.GetComponent<DressPopup>().Data = dress;
    }

    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Back").onClick, delegate { PopupManager.RemovePopup(gameObject); });
        base.Start();
    }

    protected override void CommitData()
    {
        EquipDressValue dress = mData as EquipDressValue;
        XmlDress xml = XmlModel.Get<XmlDress>(dress.item_id);
        UnityHelper.GetLabel(transform, "Name").text = xml.name;
        // For example, a dress of level 3 shows "Lv.3".
        UnityHelper.GetLabel(transform, "Level").text = "Lv." + dress.level;
        UnityHelper.GetLabel(transform, "Info").text = xml.info;
    }
}
