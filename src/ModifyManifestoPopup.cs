using UnityEngine;

namespace AppDLL
{
    /// <summary>
    /// Edits a faction text: "Title", the text in "Input"; "OkBtn" hands the value with the new
    /// text to the callback, "CloseBtn" closes.
    /// </summary>
    public class ModifyManifestoPopup : UIScriptBehaviour
    {
        public static void Show(ModifyMainifestoValue val, EventHandler callback)
        {
            GameObject go = Object.Instantiate(AssetManager.LoadAtModule("ModifyManifestoPopup", "ArmyGroup")) as GameObject;
            UnityHelper.GetLabel(go, "Title").text = val.title;
            UIInput input = UnityHelper.Get<UIInput>(go, "Input");
            input.value = val.text;
            EventDelegate.Add(UnityHelper.GetButton(go, "OkBtn").onClick, () =>
            {
                val.text = input.value;
                PopupManager.RemovePopup(go);
                callback(val);
            });
            EventDelegate.Add(UnityHelper.GetButton(go, "CloseBtn").onClick, () => PopupManager.RemovePopup(go));
            PopupManager.AddPopup(go, true, true);
        }
    }
}
