using System.Collections;
using UnityEngine;

namespace AppDLL
{
    /// <summary>
    /// A popup of buttons ("Grid/&lt;ctype&gt;" labelled with the name), one per ManageButtonValue;
    /// a button closes it and hands its ctype to the callback. "CloseBtn" just closes it.
    /// </summary>
    public class ManagementPopup : UIScriptBehaviour
    {
        public static void Show(ArrayList list, TypeEventHandler callback)
        {
            Open("ManagementPopup", list, null, callback);
        }

        protected static void Open(string prefab, ArrayList list, object data, TypeEventHandler callback)
        {
            GameObject go = Object.Instantiate(AssetManager.LoadAtModule(prefab, "ArmyGroup")) as GameObject;
            foreach (ManageButtonValue val in list)
            {
                UIButton button = UnityHelper.GetButton(go, "Grid/" + val.ctype);
                UnityHelper.GetLabel(button, "Label").text = val.name;
                string type = val.ctype;
                EventDelegate.Add(button.onClick, () =>
                {
                    PopupManager.RemovePopup(go);
                    callback(type, data);
                });
            }
            EventDelegate.Add(UnityHelper.GetButton(go, "CloseBtn").onClick, () => PopupManager.RemovePopup(go));
            PopupManager.AddPopup(go, true, true);
        }
    }
}
