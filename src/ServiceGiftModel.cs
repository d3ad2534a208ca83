/*
 * Handles server gift messages on group 24: commands 5 and 6 fetch and claim login rewards, and 27
 * and 28 fetch and claim top-up rewards. Info replies tag each VO with type 1 for login or 2 for
 * top-up and pass the list to observers. Claim replies show the stored rewards for the claimed day
 * and pass that day on. Rewards must be filled before a claim reply arrives, because the claim
 * handlers index it by day.
 */
using System.Collections.Generic;

public class ServiceGiftModel : Model {

    private SocketManager                               mSocketManager;

    private List<List<ResourceValue>> mRewards;

    public ServiceGiftModel() {

        mSocketManager = SocketManager.GetInstance();

        mSocketManager.RegisterCallback(24, 5, OnNewServerInfo, true);
        mSocketManager.RegisterCallback(24, 6, OnNewServerAward, true);
        mSocketManager.RegisterCallback(24, 27, OnLuxuryInfo, true);
        mSocketManager.RegisterCallback(24, 28, OnLuxuryAward, true);

        mRewards = new List<List<ResourceValue>>();
    }

    private void OnLuxuryInfo(ASObject response, ASObject request) {
        ActionResult ret = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        // On failure the server's message is shown and observers are not notified.
        if (ret.result == 1) {
            List<ServiceGiftVO> list = ObjectHelper.Get<List<ServiceGiftVO>>(response["dayAwardList"]);
            foreach (ServiceGiftVO vo in list) {
                vo.type = 2;
            }
            NotifyAnObserver("LuxuryInfoResult", list);
        }
        else {
            Alert.Show(ret.msg);
        }
    }

    public void DoLuxuryInfoRequest()
    {
        mSocketManager.PushMessage(24, 27, null);
    }

    private void OnLuxuryAward(ASObject response, ASObject request) {
        ActionResult ret = ObjectHelper.Get<ActionResult>(response);

        if (ret.result == 1) {
            // The day comes from the request that was sent, not from the reply; day 1 reads
            // mRewards[0].
            int day = (int)request["day"];
            List<ResourceValue> list = mRewards[day - 1];
            RewardPopup.Show(list);

            NotifyAnObserver("LuxuryAwardResult", day);
        }
        else {
            Alert.Show(ret.msg);
        }
    }

    public void DoLuxuryAwardRequest(ASObject obj)
    {
        mSocketManager.PushMessage(24, 28, obj);
    }

    private void OnNewServerInfo(ASObject response , ASObject request) {
        // Replies whose request carried a type key are ignored here.
        if (request.ContainsKey("type")) {
            return;
        }
        ActionResult ret = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (ret.result == 1) {
            List<ServiceGiftVO> list = ObjectHelper.Get<List<ServiceGiftVO>>(response["dayAwardList"]);
            foreach (ServiceGiftVO vo in list) {
                vo.type = 1;
            }
            NotifyAnObserver("NewServerInfoResult", list);
        }
        else {
            Alert.Show(ret.msg);
        }
    }

    public void DoNewServerInfoRequest() {
        mSocketManager.PushMessage(24, 5, null);
    }

    private void OnNewServerAward(ASObject response , ASObject request) {
        ActionResult ret = ObjectHelper.Get<ActionResult>(response);

        if (ret.result == 1) {
            int day = (int)request["day"];
            // Same indexing as the top-up claim: day n reads the nth reward list stored by the
            // controller.
            List<ResourceValue> list = mRewards[day - 1];
            RewardPopup.Show(list);

            NotifyAnObserver("NewServerAwardResult", day);
        }
        else {
            Alert.Show(ret.msg);
        }
    }

    public void DoNewServerAwardRequest(ASObject obj) {
        mSocketManager.PushMessage(24, 6, obj);
    }

    /// <summary>
    /// The controller's CommitData sets this to one reward list per row, in display order.
    /// </summary>
    public List<List<ResourceValue>> Rewards {
        get {
            return mRewards;
        }
        set {
            mRewards = value;
        }
    }
}
