/*
 * Shows an editor for a ModifyMainifestoValue. Confirming writes the edited text back into that
 * same value object and hands it to the callback, and closing leaves the value unchanged.
 */
using UnityEngine;

namespace AppDLL
{
    // Edits a faction text: "Title", the text in "Input"; "OkBtn" hands the value with the new text
    // to the callback, "CloseBtn" closes.
    public class ModifyManifestoPopup : UIScriptBehaviour
    {
        private EventHandler mCallback;
        private UIInput mInput;

        public static void Show(ModifyMainifestoValue val, EventHandler callback)
        {
            GameObject go = Object.Instantiate(AssetManager.LoadAtModule("ModifyManifestoPopup", "ArmyGroup")) as GameObject;
            ModifyManifestoPopup popup = go.GetComponent<ModifyManifestoPopup>();
            popup.mCallback = callback;
            popup.mInput = UnityHelper.Get<UIInput>(go, "Input");
            popup.mInput.value = val.text;
            popup.Data = val;
            UnityHelper.GetLabel(go, "Title").text = val.title;
            EventDelegate.Add(UnityHelper.GetButton(go, "OkBtn").onClick, popup.OnOk);
            EventDelegate.Add(UnityHelper.GetButton(go, "CloseBtn").onClick, popup.OnClose);
            PopupManager.AddPopup(go, true, true);
        }

        private void OnOk()
        {
            // mData is the value Show stored, so the caller's own object gets the new text. The
            // popup is removed first, and the callback can still run because Destroy is deferred
            // to the end of the frame.
            ModifyMainifestoValue val = (ModifyMainifestoValue)mData;
            val.text = mInput.value;
            PopupManager.RemovePopup(gameObject);
            mCallback(val);
        }

        private void OnClose()
        {
            PopupManager.RemovePopup(gameObject);
        }
    }
}
