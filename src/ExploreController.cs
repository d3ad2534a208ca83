/*
 * Drives the exploration screen. Start finds the region list and eight panels, all hidden, routes
 * every list and panel event into OnTrigger, listens to ExploreModel and asks for the regions.
 * OnTrigger turns clicks into ExploreModel requests or opens the next panel. The model's notices
 * then open or refresh panels with its stored Nodes, Area, Advs, Total, Reports and Paper. While
 * the area has time left, a timer counts its clocks down and asks the server again when the next
 * event is due.
 */
using UnityEngine;

/// <summary>
/// Exploration screen: the regions' list; hands the panels' events to the next panel or to
/// ExploreModel's requests, and the replies back to the panels.
/// </summary>
public class ExploreController : Controller
{
    private ExploreModel mModel;
    private UIListContent mLayout;
    private UIExploreNode mNode;
    private UIExploreTimeSelector mTimeSelector;
    private UIExploreArea mArea;
    private UIExploreMeeting mMeeting;
    private UIExploreTotal mTotal;
    private UIExploreReport mReport;
    private UIExploreShop mShop;
    private UIExploreExchange mExchange;

    // The region picked for exploring and the encounter being answered.
    private ExploreNodeValue mChosen;
    private ExploreAdvValue mAdv;

    protected override void Start()
    {
        mLayout = UnityHelper.Get<UIListContent>(transform, "Content/ScrollView/Layout");
        mLayout.ItemRenderer = Load("ExploreNodeRender");
        // List items and panels both report through OnTrigger, so their event names share one
        // switch.
        mLayout.eventHandler = OnTrigger;

        mNode = Panel<UIExploreNode>("Node");
        mTimeSelector = Panel<UIExploreTimeSelector>("TimeSelector");
        mArea = Panel<UIExploreArea>("Area");
        mMeeting = Panel<UIExploreMeeting>("Meeting");
        mTotal = Panel<UIExploreTotal>("Total");
        mReport = Panel<UIExploreReport>("Report");
        mShop = Panel<UIExploreShop>("Shop");
        mExchange = Panel<UIExploreExchange>("Exchange");

        EventDelegate.Add(UnityHelper.GetButton(transform, "ShopButton").onClick, OnClickShop);

        mModel = ModelManager.GetModel<ExploreModel>();
        mModel.AddObserver("InitSucceed", OnInitSucceed);
        mModel.AddObserver("UpdateArea", OnUpdateArea);
        mModel.AddObserver("MeetingSucceed", OnMeetingSucceed);
        mModel.AddObserver("AnswerSucceed", OnAnswerSucceed);
        mModel.AddObserver("TotalSucceed", OnTotalSucceed);
        mModel.AddObserver("ReportSucceed", OnReportSucceed);
        mModel.AddObserver("FinishSucceed", OnCloseArea);
        mModel.AddObserver("ShopSucceed", OnShopSucceed);
        // Both shop and exchange replies reopen the shop with the model's Paper, so the talisman
        // count follows each exchange.
        mModel.AddObserver("ExchangeSucceed", OnShopSucceed);
        // Sends 45,1; when the reply comes, OnInitSucceed fills the list.
        mModel.DoInitialize();
        base.Start();
    }

    protected override void OnDestroy()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(OnTimer);
        // mModel is only set in Start, so it may still be null here.
        if (mModel != null)
        {
            mModel.RemoveObserver("InitSucceed", OnInitSucceed);
            mModel.RemoveObserver("UpdateArea", OnUpdateArea);
            mModel.RemoveObserver("MeetingSucceed", OnMeetingSucceed);
            mModel.RemoveObserver("AnswerSucceed", OnAnswerSucceed);
            mModel.RemoveObserver("TotalSucceed", OnTotalSucceed);
            mModel.RemoveObserver("ReportSucceed", OnReportSucceed);
            mModel.RemoveObserver("FinishSucceed", OnCloseArea);
            mModel.RemoveObserver("ShopSucceed", OnShopSucceed);
            mModel.RemoveObserver("ExchangeSucceed", OnShopSucceed);
        }
        base.OnDestroy();
    }

    // A panel of the screen, hidden until its turn, its events handed to OnTrigger.
    private T Panel<T>(string path) where T : UIScriptBehaviour
    {
        T panel = UnityHelper.Get<T>(transform, path);
        panel.onTrigger = OnTrigger;
        panel.gameObject.SetActive(false);
        return panel;
    }

    private static void Open(UIScriptBehaviour panel, object data)
    {
        panel.gameObject.SetActive(true);
        panel.Data = data;
    }

    private void OnTrigger(string type, object data)
    {
        // Requests about the current area send 0 when no area has been loaded.
        int areaId = mModel.Area != null ? mModel.Area.area_id : 0;
        switch (type)
        {
        case "ClickNode":
            mChosen = data as ExploreNodeValue;
            // A region being explored or done opens its area; an idle one its detail.
            if (mChosen.status == 0)
                Open(mNode, mChosen);
            else
                mModel.DoRefresh(mChosen.area_id);
            break;
        case "ClickStart":
            Open(mTimeSelector, null);
            break;
        case "DoExplore":
            // data is the number of seconds picked on the time selector, and mChosen is the region
            // clicked last.
            mModel.DoStart(mChosen.area_id, (int)data);
            break;
        case "ClickRefresh":
            mModel.DoRefresh(areaId);
            break;
        case "ClickTotal":
            mModel.DoGetTotal(areaId);
            break;
        case "ClickMeeting":
            mModel.DoGetMeeting(areaId);
            break;
        case "OpenMeeting":
            mAdv = data as ExploreAdvValue;
            // The selector popup reports back to OnTrigger. mAdv is kept for the DoMeeting it
            // triggers, whose data is the choice, 1 or 2.
            GameObject go = Instantiate(Load("ExploreMeetSelector")) as GameObject;
            PopupManager.AddPopup(go, true, true, transform);
            UIExploreMeetSelector selector = go.GetComponent<UIExploreMeetSelector>();
            selector.onTrigger = OnTrigger;
            selector.Data = mAdv;
            break;
        case "DoMeeting":
            mModel.DoMeeting(areaId, mAdv, (int)data);
            break;
        case "ClickFinish":
            mModel.DoFinish(areaId);
            break;
        case "ClickReport":
            mModel.DoGetReport(areaId);
            break;
        case "DoCheckReport":
            ModelManager.GetModel<BattleModel>().StartReportBattle((data as ExploreReportValue).battle_key);
            break;
        case "ClickExchange":
            Open(mExchange, data);
            break;
        case "CloseShop":
            // Only hides the shop; no request is sent.
            mShop.gameObject.SetActive(false);
            break;
        case "CloseArea":
            // Takes the same path as a finish reply: the timer stops and the area hides.
            OnCloseArea(null);
            break;
        }
    }

    private void OnClickShop()
    {
        mModel.DoGetShop();
    }

    private void OnInitSucceed(object data)
    {
        mLayout.DataProvider = new ListCollection(mModel.Nodes);
    }

    // The area follows each reply, and its clock runs while it is shown with time left.
    private void OnUpdateArea(object data)
    {
        mNode.gameObject.SetActive(false);
        mTimeSelector.gameObject.SetActive(false);
        Open(mArea, mModel.Area);
        // Removing the handler first keeps a single timer running across repeated replies.
        UpdateManager.GetInstance().RemoveTimerHandler(OnTimer);
        if (mModel.Area.ctime > 0)
        {
            UpdateManager.GetInstance().AddTimerHandler(OnTimer, 1, -1);
        }
    }

    // Each second counts down; when the next event is due, the area is asked again.
    private void OnTimer()
    {
        ExploreAreaValue area = mModel.Area;
        // ctime stops at 0 but nexttime does not. For example, nexttime 3 triggers a refresh on
        // the third tick, and the reply replaces Area and restarts the timer from the server's
        // values.
        area.ctime = Mathf.Max(area.ctime - 1, 0);
        area.nexttime--;
        mArea.UpdateTime();
        if (area.nexttime == 0)
        {
            mModel.DoRefresh(area.area_id);
        }
    }

    private void OnCloseArea(object data)
    {
        UpdateManager.GetInstance().RemoveTimerHandler(OnTimer);
        // After a finish the model asks for the regions again, so the list refreshes through
        // OnInitSucceed.
        mArea.gameObject.SetActive(false);
    }

    private void OnMeetingSucceed(object data)
    {
        Open(mMeeting, new ListCollection(mModel.Advs));
    }

    private void OnAnswerSucceed(object data)
    {
        // The model has already dropped the answered encounter and set adv_cout, so the list and
        // the count show the server's state.
        mMeeting.Data = new ListCollection(mModel.Advs);
        mArea.UpdateMeetCount();
    }

    private void OnTotalSucceed(object data)
    {
        Open(mTotal, mModel.Total);
    }

    private void OnReportSucceed(object data)
    {
        Open(mReport, new ListCollection(mModel.Reports));
    }

    private void OnShopSucceed(object data)
    {
        Open(mShop, mModel.Paper);
    }
}
