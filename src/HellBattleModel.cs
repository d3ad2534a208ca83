// Inferno Challenge protocol (module 33; the hell store holds 33,10 to 33,12):
//   33,1 open         request {}           reply {actionResult} + the stage (below)
//   33,2 rank         request {}           reply {actionResult, hell_list [{order, nickname, level, floor, total_star}],
//                                           self_order (0: not ranked)}
//   33,3 add buff     request {cstar}      reply {actionResult} + the stage
//   33,4 choose       request {type_id}    reply {actionResult} + the stage
// The stage: floor, total_star, consume_star, property [{type, value}],
//   tmp_property [{type, value, star, cc}], hell_id (XmlHellArmy), silver,
//   reward {section_star, reward [{star, reward [{ctype, bid, id, num}]}]},
//   is_top (1: listed in yesterday's top 20, the start notice shows).
// A failed reply's msg is shown in an Alert.
public class HellBattleModel : Model
{
    private const int MODULE = 33;
    private const int CMD_OPEN = 1;
    private const int CMD_RANK = 2;
    private const int CMD_ADD_CUR_ATT = 3;
    private const int CMD_CHOOSE_YESTERDAY_ATT = 4;

    public HellBattleVO HellBattleVO;
    public BattleHellRewardValue Reward;
    public int HellId;
    public int Silver;
    public bool IsTop;

    private SocketManager mSocketManager;

    public HellBattleModel()
    {
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterCallback(MODULE, CMD_OPEN, OnHellBattleCallback);
        mSocketManager.RegisterCallback(MODULE, CMD_RANK, OnRankCallback);
        mSocketManager.RegisterCallback(MODULE, CMD_ADD_CUR_ATT, OnHellBattleCallback);
        mSocketManager.RegisterCallback(MODULE, CMD_CHOOSE_YESTERDAY_ATT, OnHellBattleCallback);
    }

    private void OnHellBattleCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, ActionResult.Type.ALERT))
        {
            HellBattleVO = ObjectHelper.Get<HellBattleVO>(response);
            Reward = ObjectHelper.Get<BattleHellRewardValue>(response["reward"]);
            HellId = (int)response["hell_id"];
            Silver = (int)response["silver"];
            IsTop = (int)response["is_top"] == 1;
            NotifyAnObserver("HellBattleResult", null);
        }
    }

    private void OnRankCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, ActionResult.Type.ALERT))
        {
            NotifyAnObserver("HellBattleRankResult", response);
        }
    }

    public void DoOpenRequest()
    {
        mSocketManager.PushMessage(MODULE, CMD_OPEN);
    }

    public void DoRankRequest()
    {
        mSocketManager.PushMessage(MODULE, CMD_RANK);
    }

    public void DoAddCurAttRequest(ASObject request)
    {
        mSocketManager.PushMessage(MODULE, CMD_ADD_CUR_ATT, request);
    }

    public void DoChooseYesterdayAttRequest(ASObject request)
    {
        mSocketManager.PushMessage(MODULE, CMD_CHOOSE_YESTERDAY_ATT, request);
    }
}
