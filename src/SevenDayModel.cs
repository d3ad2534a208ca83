/*
 * Sends the seven-day info and award requests on message group 32, codes 7 and 8, and turns the
 * replies into observer notifications. A good info reply is read into a SevenDayInfoVO and posted
 * as GetSevenDayInfoResult. A good award reply posts GetSevenDayAwardResult with no data.
 */
using UnityEngine;

public class SevenDayModel : Model, IModel, ISevenDayModel
{
    private SocketManager mSocket;
    private int type;
    public SevenDayModel()
    {
        mSocket = SocketManager.GetInstance();
        mSocket.RegisterCallback(32, 7, GetSevenDayInfoCallback);
        mSocket.RegisterCallback(32, 8, GetSevenDayAwardCallback);
    }
    
    private void GetSevenDayInfoCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (ActionResult.Check(result))
        {
            SevenDayInfoVO info = ObjectHelper.Get<SevenDayInfoVO>((ASObject)response);
            NotifyAnObserver("GetSevenDayInfoResult", info);
        }
        else
        {
            // A failed info reply closes the event only once: type is set to 1 so later failures
            // return early. Before that, it shows an alert, returns to Main and hides the SevenDay
            // entry.
            if(type==1)
                return;
            type = 1;
            Alert.Show("Event Ended");
            ModuleManager.Show("Main");
            CityModel cityModel = ModelManager.GetModel<CityModel>();
            cityModel.UpdateVisible("SevenDay", false);
        }      
    }

    public void DoGetSevenDayInfoRequest(ASObject obj)
    {
        mSocket.PushMessage(32, 7, obj);
    }

    private void GetSevenDayAwardCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>((ASObject)response);
        if (ActionResult.Check(result, true))
        {
            NotifyAnObserver("GetSevenDayAwardResult", null);
        }
    }

    public void DoGetSevenDayAwardRequest(ASObject obj)
    {
        mSocket.PushMessage(32, 8, obj);
    }
}
