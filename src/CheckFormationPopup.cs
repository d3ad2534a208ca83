/*
 * Show builds the popup, wires Close, subscribes to the model's lineup result and then sends the
 * request. OnLineup fills the labels from the reply, and OnDestroy drops the subscription.
 */
using UnityEngine;

// The line-up of a player of a ranking or a fight ("CheckFormationPopup" prefab, Common): FriendModel
// asks for it; "Name" and "Heroes/Hero" + i show the reply; "Close" closes it.
public class CheckFormationPopup : UIScriptBehaviour
{
    private FriendModel mModel;

    public static void Show(object userId)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("CheckFormationPopup")) as GameObject;
        CheckFormationPopup popup = go.GetComponent<CheckFormationPopup>();
        EventDelegate.Add(UnityHelper.GetButton(go, "Close").onClick, popup.OnClickClose);
        PopupManager.AddPopup(go, true, true);
        popup.mModel = ModelManager.GetModel<FriendModel>();
        // Subscribed before the request goes out, so the reply has an observer to reach.
        popup.mModel.AddObserver("PlayerLineupResult", popup.OnLineup);
        popup.mModel.DoGetPlayerLineup(userId);
    }

    private void OnLineup(object data)
    {
        ASObject value = (ASObject)data;
        UnityHelper.GetLabel(transform, "Name").text = (string)value["nickname"];
        object[] heroes = (object[])value["heroes"];
        // Hero i fills label Hero{i}, counting from 0. For example, a third hero at level 12 shows
        // its XmlHero name plus " Lv.12" on Hero2.
        for (int i = 0; i < heroes.Length; i++)
        {
            ASObject hero = (ASObject)heroes[i];
            UnityHelper.GetLabel(transform, "Heroes/Hero" + i).text = XmlModel.Get<XmlHero>(hero["hero_id"]).name + " Lv." + hero["level"];
        }
    }

    private void OnClickClose()
    {
        PopupManager.RemovePopup(gameObject);
    }

    private void OnDestroy()
    {
        // mModel is set only by Show, so a popup made any other way has nothing to remove.
        if (mModel != null)
        {
            mModel.RemoveObserver("PlayerLineupResult", OnLineup);
        }
    }
}
