/*
 * Builds a popup from a prefab, labels the buttons that each ManageButtonValue names and reports
 * the pressed button's ctype, with the popup's Data, to one callback. Show passes no Data, while
 * subclasses call Open with their own prefab and data.
 */
using System.Collections;
using UnityEngine;

namespace AppDLL
{
    // A popup of buttons "Grid/<ctype>" labelled with their names; a button closes it and hands its
    // ctype (and Data) to the callback. "CloseBtn" just closes it.
    public class ManagementPopup : UIScriptBehaviour
    {
        private TypeEventHandler mCallback;

        public static void Show(ArrayList list, TypeEventHandler callback)
        {
            Open("ManagementPopup", list, null, callback);
        }

        protected static void Open(string prefab, ArrayList list, object data, TypeEventHandler callback)
        {
            GameObject go = Object.Instantiate(AssetManager.LoadAtModule(prefab, "ArmyGroup")) as GameObject;
            ManagementPopup popup = go.GetComponent<ManagementPopup>();
            popup.mCallback = callback;
            popup.Data = data;
            foreach (ManageButtonValue val in list)
            {
                // The button is found by the path "Grid/" + ctype, so its GameObject name is the
                // ctype that OnButton reads back from UIButton.current.
                UIButton button = UnityHelper.GetButton(go, "Grid/" + val.ctype);
                UnityHelper.GetLabel(button, "Label").text = val.name;
                EventDelegate.Add(button.onClick, popup.OnButton);
            }
            EventDelegate.Add(UnityHelper.GetButton(go, "CloseBtn").onClick, popup.OnClose);
            PopupManager.AddPopup(go, true, true);
        }

        private void OnButton()
        {
            string type = UIButton.current.name;
            // Object.Destroy takes effect only after the current frame, so mCallback and mData can
            // still be used after the removal.
            PopupManager.RemovePopup(gameObject);
            mCallback(type, mData);
        }

        private void OnClose()
        {
            PopupManager.RemovePopup(gameObject);
        }
    }
}
