using System.Collections.Generic;

// Top-up giveaway (module 24):
//   24,32 open    request {}     reply {actionResult, curDay, remainingTime, time_str,
//                                       listvo [{day, ngold, cgold, has, reward [{bid, id, num}]}]}
//                 (day 999 is the luxury chest; has 0 not reached, 1 can be received, 2 received)
//   24,33 receive request {day}  reply {actionResult}
public class RechargeRelaxModel : Model
{
    private SocketManager mSocketManager;

    public RechargeRelaxModel()
    {
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterCallback(24, 32, OnOpenRechargeRelax, true);
        mSocketManager.RegisterCallback(24, 33, OnGetPayGoldGiveReward, true);
    }

    private void OnOpenRechargeRelax(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.ALERT))
        {
            RechargeRelaxValue value = new RechargeRelaxValue();
            value.curDay = (int)response["curDay"];
            value.remainingTime = (int)response["remainingTime"];
            value.time_str = (string)response["time_str"];
            value.listvo = new ListCollection(ObjectHelper.Get<List<RechargeRelaxAccListValue>>(response["listvo"]));
            NotifyAnObserver("Open_recharge_relax_succ", value);
        }
    }

    public void DoOpenRechargeRelax()
    {
        mSocketManager.PushMessage(24, 32, null);
    }

    private void OnGetPayGoldGiveReward(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.ALERT))
        {
            NotifyAnObserver("Receive_success", request["day"]);
        }
    }

    public void DoGetPayGoldGiveReward(int day)
    {
        ASObject data = new ASObject();
        data["day"] = day;
        mSocketManager.PushMessage(24, 33, data);
    }
}
