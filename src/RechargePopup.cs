using UnityEngine;

/// <summary>
/// The top-up window that other screens open to send the player to top up: the XmlCharge rows in
/// "ListContent", whose top-up goes to the billing SDK, and its answer in "Tip". "BtnClose" closes
/// it and calls the handler given to Show, so the screen can ask again for what the top-up changed.
/// </summary>
public class RechargePopup : UIScriptBehaviour
{
    private EventHandler mCloseHandler;

    public static void Show(int type, EventHandler onClose)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("RechargePopup")) as GameObject;
        RechargePopup popup = go.GetComponent<RechargePopup>();
        popup.mCloseHandler = onClose;
        PopupManager.AddPopup(go, true, true);
    }

    protected override void Start()
    {
        UnityHelper.GetLabel(transform, "Title").text = "Top-up";
        EventDelegate.Add(UnityHelper.GetButton(transform, "BtnClose").onClick, OnClose);
        UIListContent list = UnityHelper.Get<UIListContent>(transform, "ListContent");
        list.ItemRenderer = AssetManager.LoadAtCommon("RechargeItemRenderer");
        list.eventHandler = OnRecharge;
        list.DataProvider = new ListCollection(XmlModel.GetAll<XmlCharge>());
        base.Start();
    }

    // The server code is the chosen server's place in the server list, from 1.
    private void OnRecharge(string type, object data)
    {
        LoginModel login = ModelManager.GetModel<LoginModel>();
        int server = login.ChannelCollection.IndexOf(login.ChannelValue) + 1;
        PlatformManager.GetInstance().Pay((data as XmlCharge).price, server, GlobalModel.GetUser().id, OnPay);
    }

    private void OnPay(string type, object data)
    {
        UnityHelper.GetLabel(transform, "Tip").text = data.ToString();
    }

    private void OnClose()
    {
        PopupManager.RemovePopup(gameObject);
        if (mCloseHandler != null)
        {
            mCloseHandler(this);
        }
    }
}
