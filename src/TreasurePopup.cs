/*
 * Opens the treasure detail popup and wires one button for each '|'-separated name under
 * "Buttons/". It fills the name, level, attributes and info from the treasure's XmlItemTreasure
 * row. A click removes the popup, then passes the action and the treasure to the callback if one
 * was given.
 */
using UnityEngine;

/// <summary>
/// The detail of a treasure with a button per name; a button closes it and hands the callback its
/// action ("TreasureStrengthen", "TreasureRefine", else the name).
/// </summary>
public class TreasurePopup : UIScriptBehaviour
{
    private TypeEventHandler mCallback;

    public static void Show(object treasure, string buttons)
    {
        // With no callback, any button only closes the popup.
        Show((TreasureValue)treasure, buttons, null);
    }

    public static void Show(TreasureValue treasure, string buttons, TypeEventHandler callback)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("TreasurePopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        TreasurePopup popup = go.GetComponent<TreasurePopup>();
        popup.mCallback = callback;
        foreach (string name in buttons.Split('|'))
        {
            // For example, "Strengthen|Sell" gives the actions "TreasureStrengthen" and "Sell";
            // action is declared inside the loop, so each delegate keeps its own value.
            string action = name == "Strengthen" || name == "Refine" ? "Treasure" + name : name;
            EventDelegate.Add(UnityHelper.GetButton(go, "Buttons/" + name).onClick, delegate { popup.OnClick(action); });
        }
        popup.Data = treasure;
    }

    protected override void CommitData()
    {
        TreasureValue value = (TreasureValue)mData;
        XmlItemTreasure def = XmlModel.Get<XmlItemTreasure>(value.item_id);
        UILabel name = UnityHelper.GetLabel(transform, "Name");
        name.text = def.name;
        name.color = ColorConfig.GetColor(def.quality);
        UnityHelper.GetLabel(transform, "Level").text = "+" + value.level;
        UnityHelper.GetLabel(transform, "Attribute").text = TreasureHelper.GetAttributeString(value);
        UnityHelper.GetLabel(transform, "Info").text = def.info;
    }

    private void OnClick(string action)
    {
        PopupManager.RemovePopup(gameObject);
        if (mCallback != null)
        {
            mCallback(action, mData);
        }
    }
}
