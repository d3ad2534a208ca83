using UnityEngine;

/// <summary>
/// The detail popup of a piece of equipment, with a button "Buttons/<name>" per '|'-separated name;
/// a button closes it and hands callback its event (Strengthen: "EquipStrengthen", Forge: "EquipForce").
/// </summary>
public class EquipPopup : UIScriptBehaviour
{
    public enum Type
    {
        Owner,
    }

    public static void Show(object equip, string buttons, TypeEventHandler callback, Type type)
    {
        EquipValue value = (EquipValue)equip;
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("EquipPopup")) as GameObject;
        string name, head, info;
        int quality;
        UIGoodsItemRenderer.Describe(value, out name, out head, out quality, out info);
        UnityHelper.GetLabel(go, "Level").text = "Lv." + value.level;
        UnityHelper.GetLabel(go, "Attribute").text = EquipHelper.GetBaseAttributeString(EquipHelper.CalculateCurrentAttribute(value));
        Open(go, name, quality, info, buttons, callback, value);
    }

    /// <summary>
    /// Fills the labels every detail popup has, makes its buttons and shows it.
    /// </summary>
    public static void Open(GameObject go, string name, int quality, string info, string buttons, TypeEventHandler callback, object value)
    {
        UILabel label = UnityHelper.GetLabel(go, "Name");
        label.text = name;
        label.color = ColorConfig.GetColor(quality);
        UnityHelper.GetLabel(go, "Info").text = info;
        foreach (string button in buttons.Split('|'))
        {
            string type = button == "Strengthen" ? "EquipStrengthen" : button == "Forge" ? "EquipForce" : button;
            UIButton ui = UnityHelper.GetButton(go, "Buttons/" + button);
            UnityHelper.GetLabel(ui, "Label").text = button;
            EventDelegate.Add(ui.onClick, delegate
            {
                PopupManager.RemovePopup(go);
                if (callback != null)
                {
                    callback(type, value);
                }
            });
        }
        PopupManager.AddPopup(go, true, true);
    }
}
