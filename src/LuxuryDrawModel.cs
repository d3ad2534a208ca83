// Luxury draw (module 24):
//   24,34 info          request {}  reply {actionResult, scoreCur, scoreMax, levelSpec, item_reward [{bid, id, num}]}
//   24,35 ultimate gift request {}  reply {actionResult}; the info is asked again after it
public class LuxuryDrawModel : Model
{
    private SocketManager mSocketManager;
    private LuxuryDrawVO mData;

    public LuxuryDrawModel()
    {
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterCallback(24, 34, OnLuxuryDrawInfo, true);
        mSocketManager.RegisterCallback(24, 35, OnLuxuryDrawGift, true);
    }

    private void OnLuxuryDrawInfo(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.ALERT))
        {
            mData = ObjectHelper.Get<LuxuryDrawVO>(response);
            NotifyAnObserver("LuxuryDrawInfoResult", mData);
        }
    }

    public void DoLuxuryDrawInfoRequest()
    {
        mSocketManager.PushMessage(24, 34, null);
    }

    private void OnLuxuryDrawGift(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.ALERT))
        {
            RewardPopup.Show(mData.item_reward);
            DoLuxuryDrawInfoRequest();
        }
    }

    public void DoLuxuryDrawGiftRequest()
    {
        mSocketManager.PushMessage(24, 35, null);
    }
}
