/*
 * Shows one item stack's table row. Show instantiates the common DirectPopup prefab, adds it
 * through PopupManager and then sets Data. CommitData looks item_id up in XmlItemDirect and fills
 * the name, coloured by its quality, and the info.
 */
using UnityEngine;

/// <summary>
/// The detail of an item stack (Data: DirectValue): "Name", "Info"; "Close" closes it.
/// </summary>
public class DirectPopup : UIScriptBehaviour
{
    public static void Show(object data)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("DirectPopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        go.GetComponent<DirectPopup>().Data = data;
    }

    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, delegate { PopupManager.RemovePopup(gameObject); });
        base.Start();
    }

    protected override void CommitData()
    {
        DirectValue value = (DirectValue)mData;
        XmlItemDirect def = XmlModel.Get<XmlItemDirect>(value.item_id);
        UILabel name = UnityHelper.GetLabel(transform, "Name");
        name.text = def.name;
        // ColorConfig maps the row's quality to the name's colour.
        name.color = ColorConfig.GetColor(def.quality);
        UnityHelper.GetLabel(transform, "Info").text = def.info;
    }
}
