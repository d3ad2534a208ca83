using System.Collections.Generic;

// Exploration protocol (module 45); every reply carries actionResult {result (1 = ok), msg}:
//   45,1  regions    request {}                              reply {arealist [ExploreNodeValue: area_id, opened, status, time, wb, wpvp]}
//   45,2  start      request {area_id, time (seconds)}       reply {area}
//   45,3  refresh    request {area_id}                       reply {area}
//   45,4  encounters request {area_id}                       reply {advlist [{id, advid}]}
//   45,5  answer     request {area_id, id, select (1 or 2)}  reply {adv_cout}
//   45,6  totals     request {area_id}                       reply {commonlist {proc, win, reward}, bosslist {proc, win, lost, reward},
//                                                                   pvplist {win {proc, reward}, lost {proc, reward}}}
//   45,7  reports    request {area_id}                       reply {reportlist [ExploreReportValue: battle_key, btime, etype, win,
//                                                                   ak_hero_id, ak_name, df_hero_id, df_name]}
//   45,8  finish     request {area_id}                       reply {reward [ResourceValue]}
//   45,9  shop       request {}                              reply {paper}
//   45,10 exchange   request {id (XmlExploreShop), num}      reply {paper, gold, reward [ResourceValue]}
// area is ExploreAreaValue {area_id, adv_cout, battle_num, ctime, dstatus, nexttime,
//   eventlist [{idx, event_id, etype_id, hero_id, win, battle_num, fn, uname, reward}]}.
// A report is replayed through BattleModel.StartReportBattle(battle_key).
public class ExploreModel : Model
{
    private const int MODULE = 45;
    private const int CMD_REGIONS = 1;
    private const int CMD_START = 2;
    private const int CMD_REFRESH = 3;
    private const int CMD_ENCOUNTERS = 4;
    private const int CMD_ANSWER = 5;
    private const int CMD_TOTALS = 6;
    private const int CMD_REPORTS = 7;
    private const int CMD_FINISH = 8;
    private const int CMD_SHOP = 9;
    private const int CMD_EXCHANGE = 10;

    public List<ExploreNodeValue> Nodes = new List<ExploreNodeValue>();
    public ExploreAreaValue Area;
    public List<ExploreAdvValue> Advs = new List<ExploreAdvValue>();
    public ExploreTotalValue Total;
    public List<ExploreReportValue> Reports = new List<ExploreReportValue>();
    // Talismans, the shop's currency.
    public int Paper;

    private SocketManager mSocket;

    public ExploreModel()
    {
        mSocket = SocketManager.GetInstance();
        mSocket.RegisterCallback(MODULE, CMD_REGIONS, InitCallback);
        mSocket.RegisterCallback(MODULE, CMD_START, AreaCallback);
        mSocket.RegisterCallback(MODULE, CMD_REFRESH, AreaCallback);
        mSocket.RegisterCallback(MODULE, CMD_ENCOUNTERS, MeetingCallback);
        mSocket.RegisterCallback(MODULE, CMD_ANSWER, AnswerCallback);
        mSocket.RegisterCallback(MODULE, CMD_TOTALS, TotalCallback);
        mSocket.RegisterCallback(MODULE, CMD_REPORTS, ReportCallback);
        mSocket.RegisterCallback(MODULE, CMD_FINISH, FinishCallback);
        mSocket.RegisterCallback(MODULE, CMD_SHOP, ShopCallback);
        mSocket.RegisterCallback(MODULE, CMD_EXCHANGE, ExchangeCallback);
    }

    /// <summary>
    /// The talisman shop's goods, as the table lists them.
    /// </summary>
    public List<XmlExploreShop> Shops
    {
        get { return XmlModel.GetAll<XmlExploreShop>(); }
    }

    public void DoInitialize()
    {
        mSocket.PushMessage(MODULE, CMD_REGIONS);
    }

    public void DoStart(int areaId, int time)
    {
        ASObject args = AreaArgs(areaId);
        args["time"] = time;
        mSocket.PushMessage(MODULE, CMD_START, args);
    }

    public void DoRefresh(int areaId)
    {
        mSocket.PushMessage(MODULE, CMD_REFRESH, AreaArgs(areaId));
    }

    public void DoGetMeeting(int areaId)
    {
        mSocket.PushMessage(MODULE, CMD_ENCOUNTERS, AreaArgs(areaId));
    }

    public void DoMeeting(int areaId, ExploreAdvValue adv, int select)
    {
        ASObject args = AreaArgs(areaId);
        args["id"] = adv.id;
        args["select"] = select;
        mSocket.PushMessage(MODULE, CMD_ANSWER, args);
    }

    public void DoGetTotal(int areaId)
    {
        mSocket.PushMessage(MODULE, CMD_TOTALS, AreaArgs(areaId));
    }

    public void DoGetReport(int areaId)
    {
        mSocket.PushMessage(MODULE, CMD_REPORTS, AreaArgs(areaId));
    }

    public void DoFinish(int areaId)
    {
        mSocket.PushMessage(MODULE, CMD_FINISH, AreaArgs(areaId));
    }

    public void DoGetShop()
    {
        mSocket.PushMessage(MODULE, CMD_SHOP);
    }

    public void DoExchange(int id, int num)
    {
        ASObject args = new ASObject();
        args["id"] = id;
        args["num"] = num;
        mSocket.PushMessage(MODULE, CMD_EXCHANGE, args);
    }

    private static ASObject AreaArgs(int areaId)
    {
        ASObject args = new ASObject();
        args["area_id"] = areaId;
        return args;
    }

    private void InitCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Nodes = ObjectHelper.Get<List<ExploreNodeValue>>(response["arealist"]);
            NotifyAnObserver("InitSucceed");
        }
    }

    // Start and refresh both answer with the area as it now stands.
    private void AreaCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Area = ObjectHelper.Get<ExploreAreaValue>(response["area"]);
            NotifyAnObserver("UpdateArea");
        }
    }

    private void MeetingCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Advs = ObjectHelper.Get<List<ExploreAdvValue>>(response["advlist"]);
            NotifyAnObserver("MeetingSucceed");
        }
    }

    // The answered encounter leaves the list, and the area's count follows the server's.
    private void AnswerCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            for (int i = Advs.Count - 1; i >= 0; i--)
            {
                if (Advs[i].id == (int)request["id"])
                {
                    Advs.RemoveAt(i);
                }
            }
            if (Area != null)
            {
                Area.adv_cout = (int)response["adv_cout"];
            }
            NotifyAnObserver("AnswerSucceed");
        }
    }

    private void TotalCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Total = ObjectHelper.Get<ExploreTotalValue>(response);
            NotifyAnObserver("TotalSucceed");
        }
    }

    private void ReportCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Reports = ObjectHelper.Get<List<ExploreReportValue>>(response["reportlist"]);
            NotifyAnObserver("ReportSucceed");
        }
    }

    // The rewards are shown, and the region list is asked again for the regions' new status.
    private void FinishCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            RewardPopup.Show(ObjectHelper.Get<List<ResourceValue>>(response["reward"]));
            NotifyAnObserver("FinishSucceed");
            DoInitialize();
        }
    }

    private void ShopCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Paper = (int)response["paper"];
            NotifyAnObserver("ShopSucceed");
        }
    }

    private void ExchangeCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            Paper = (int)response["paper"];
            GlobalModel.GetUser().gold = (int)response["gold"];
            RewardPopup.Show(ObjectHelper.Get<List<ResourceValue>>(response["reward"]));
            NotifyAnObserver("ExchangeSucceed");
        }
    }
}
