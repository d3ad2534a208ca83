/*
 * Hosts the seven-day event screen. Four tabs choose a view type: 1 for award, 2 and 3 for the two
 * day tabs, and 4 for the half-price sale. A day canvas picks the day, and either the list canvas
 * or the sell canvas shows the model's reply. Every tab or day change goes through OnCreateType,
 * which stores mType and mDay, shows the matching canvas and requests info;
 * OnGetSevenDayInfoResult then routes the reply by mType. Reward and purchase clicks send an award
 * request with the current type and day, and the award reply calls OnCreateRewardPopup by name on
 * the canvas that mType selects.
 */
using System;
using UnityEngine;

public class SevenDayController : Controller
{
    private ISevenDayModel mModel;

    private UIToggle mTabAward;
    private UIToggle mTabDay1;
    private UIToggle mTabDay2;
    private UIToggle mTabHalf;

    private UIScriptBehaviour mDayCanvas;
    private UIScriptBehaviour mCanvas;
    private UIScriptBehaviour mSellCanvas;
    private UIScriptBehaviour mAwardCanvas;

    /// <summary>
    /// mType and mDay hold the last requested view and day; reward requests and reply routing both
    /// read them.
    /// </summary>
    private int mType;
    private int mDay;
    protected override void Start()
    {
        mModel = ModelManager.GetModel("SevenDayModel") as ISevenDayModel;
        mModel.AddObserver("GetSevenDayInfoResult", OnGetSevenDayInfoResult);
        mModel.AddObserver("GetSevenDayAwardResult", OnGetSevenDayAwardResult);

        SubUserInfoController.Show(gameObject.transform, 32, -62);

        mTabAward = UnityHelper.Get<UIToggle>(transform, "Tab/TabAward");
        EventDelegate.Add(mTabAward.onChange, OnChangeAward);

        mTabDay1 = UnityHelper.Get<UIToggle>(transform, "Tab/TabDay1");
        EventDelegate.Add(mTabDay1.onChange, OnChangeDay1);

        mTabDay2 = UnityHelper.Get<UIToggle>(transform, "Tab/TabDay2");
        EventDelegate.Add(mTabDay2.onChange, OnChangeDay2);

        mTabHalf = UnityHelper.Get<UIToggle>(transform, "Tab/TabHalf");
        EventDelegate.Add(mTabHalf.onChange, OnChangeHalf);
        // The award tab starts selected; its change event sends the first info request.
        mTabAward.value = true;

        GameObject dayCanvasObj = UnityHelper.GetObject(transform, "DayCanvas");
        mDayCanvas = ScriptManager.AddScript(dayCanvasObj, "SevenDayDayCanvas");
        mDayCanvas.onTrigger = OnDayCanvasTrigger;

        GameObject canvasObj = UnityHelper.GetObject(transform, "Canvas");
        mCanvas = ScriptManager.AddScript(canvasObj, "SevenDayCanvas");
        mCanvas.onTrigger = OnCanvasTrigger;

        GameObject sellCanvasObj = UnityHelper.GetObject(transform, "SellCanvas");
        mSellCanvas = ScriptManager.AddScript(sellCanvasObj, "SevenDaySellCanvas");
        mSellCanvas.onTrigger = OnSellCanvasTrigger;
        mSellCanvas.transform.localPosition = new Vector3(0, -Config.RealHeight/2-50);

        GameObject awardCanvasObj = UnityHelper.GetObject(transform, "AwardCanvas");
        mAwardCanvas = ScriptManager.AddScript(awardCanvasObj, "SevenDayAwardCanvas");
        mAwardCanvas.transform.localPosition = new Vector3(0, -Config.RealHeight / 2);

        // mDay starts at 1 until the first info reply supplies the opened day count.
        mDay = 1;
        CityModel cityModel = ModelManager.GetModel<CityModel>();
        cityModel.UpdateFlag("SevenDay", false, 0);

        base.Start();
    }
    
    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("GetSevenDayInfoResult", OnGetSevenDayInfoResult);
            mModel.RemoveObserver("GetSevenDayAwardResult", OnGetSevenDayAwardResult);
            mModel = null;
        }
        base.OnDestroy();
    }

    private void OnSellCanvasTrigger(string type, System.Object data)
    {
        if (type == "ClickBuySell")
        {
            ASObject asObj = new ASObject();
            // data is the item id from the sell canvas; the request also carries the current type
            // and day.
            asObj["id"] = (int)data;
            asObj["type"] = mType;
            asObj["day"] = mDay;
            mModel.DoGetSevenDayAwardRequest(asObj);
        }
    }

    private void OnCanvasTrigger(string type, System.Object data)
    {
        // Sends the same request as a sale purchase, with the id taken from the clicked list row.
        if (type == "ClickReward")
        {
            ASObject asObj = new ASObject();
            asObj["id"] = (int)data;
            asObj["type"] = mType;
            asObj["day"] = mDay;
            mModel.DoGetSevenDayAwardRequest(asObj);
        }
    }
    
    private void OnDayCanvasTrigger(string type, System.Object data)
    {
        if (type == "ClickDay")
        {
            // Picking a day switches back to the award view for that day and selects the award
            // tab.
            mDay = (int)data;
            OnCreateType(1, mDay);
            mTabAward.value = true;
        }
        if (type == "ClickHelp")
        {
            mAwardCanvas.gameObject.SetActive(true);
        }
    }
    
    private void OnChangeHalf()
    {
        if (mTabHalf.value)
        {
            OnCreateType(4, mDay);
        }
    }

    private void OnChangeDay2()
    {
        if (mTabDay2.value)
        {
            OnCreateType(3, mDay);
        }
    }

    private void OnChangeDay1()
    {
        if (mTabDay1.value)
        {
            OnCreateType(2, mDay);
        }
    }

    private void OnChangeAward()
    {
        if (mTabAward.value)
        {
            OnCreateType(1, mDay);
        }
    }
    
    private void OnCreateType(int type, int day)
    {
        // Both canvases are hidden first so that only the one matching the type stays active: type
        // 4 uses the sell canvas and every other type uses the list canvas.
        mType = type;
        mDay = day;
        mSellCanvas.gameObject.SetActive(false);
        mCanvas.gameObject.SetActive(false);
        if (mType== 4)
        {
            mSellCanvas.gameObject.SetActive(true);
        }
        else
        {
            mCanvas.gameObject.SetActive(true);
        }
        ASObject asObj = new ASObject();
        asObj["type"] = mType;
        asObj["day"] = day;
        mModel.DoGetSevenDayInfoRequest(asObj);
    }
    
    private void OnGetSevenDayAwardResult(System.Object data)
    {
        // mType tells which canvas made the request, so the popup goes to that canvas.
        if (mType != 4)
        {
            mCanvas.Call("OnCreateRewardPopup");
        }else
            mSellCanvas.Call("OnCreateRewardPopup");
    }
    
    private void OnGetSevenDayInfoResult(System.Object data)
    {
        SevenDayInfoVO info = (SevenDayInfoVO)data;
        if (mType == 4)
        {
            mSellCanvas.Data = info;
        }
        else
        {
            // info.type tells SevenDayCanvas how to read the tasks: 1 reads them as login gifts
            // for the award tab, and 2 reads them as targets for both day tabs.
            if (mType == 1)
            {
                info.type = 1;
            }
            else
            {
                info.type = 2;
            }

            mCanvas.Data = info;
        }
        // Only the first reply fills the day canvas; it then requests the award view again for the
        // opened day count capped at 7, so 9 opened days selects day 7. Later replies skip this
        // because the day canvas already has data.
        if (mDayCanvas.Data == null)
        {
            mDayCanvas.Data = info;
            int day = info.days > 7 ? 7 : info.days;
            OnCreateType(1, day);
        }
    }
}
