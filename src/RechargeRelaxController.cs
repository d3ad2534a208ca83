/*
 * Shows a top-up giveaway event: a daily reward list, a preview list, a countdown and a separate
 * luxury chest. Start looks up the widgets, subscribes to the model and asks it to open the event.
 * OnOpen receives a RechargeRelaxValue, sets the luxury entry apart, starts a one-second countdown
 * and selects the current day's entry. Centring the day list on another item changes that
 * selection. The receive button claims the selected day through the model, and the model's success
 * notice marks it received. OnDestroy removes the timer handler along with the observers.
 */
using UnityEngine;
using ASArray = System.Collections.Generic.List<object>;

public class RechargeRelaxController : Controller
{
    private UILabel mTitle;
    private UILabel mInfoLabel;
    private UILabel mDayRwardLabel;
    private UIPanel mDayListPanel;
    private UIListContent mDayListContent;
    private UIButton mReceiveBtn;
    private UILabel mReceiveLabel;

    private UILabel mDayRechargeLabel;
    private UILabel mActTimeLabel;
    private UILabel mSurTimeLabel;

    private UIListContent mPreviewListContent;
    private UICenterOnChild mCenter;

    private UIButton mLuxuryBox;
    /// <summary>
    /// Entry with day 999 taken out of the list for the chest button; stays null if the reply has
    /// none.
    /// </summary>
    private RechargeRelaxAccListValue mLuxData;

    private RechargeRelaxModel mModel;
    private RechargeRelaxValue mData;
    /// <summary>
    /// Entry the receive button acts on, set by OnOpen and again whenever the day list centres on
    /// an item.
    /// </summary>
    private RechargeRelaxAccListValue mCurReceive;

    protected override void Start()
    {
        InitializeView();
        mModel = ModelManager.GetModel<RechargeRelaxModel>();

        mModel.AddObserver("Open_recharge_relax_succ", OnOpen);
        mModel.AddObserver("Receive_success", OnShowReceive);

        mModel.DoOpenRechargeRelax();

        EventDelegate.Add(mReceiveBtn.onClick, OnReceive);
        EventDelegate.Add(mLuxuryBox.onClick, OnLuxuryBox);
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("Open_recharge_relax_succ", OnOpen);
            mModel.RemoveObserver("Receive_success", OnShowReceive);
        }

        UpdateManager.GetInstance().RemoveTimerHandler(TimerHandler);

        base.OnDestroy();
    }

    /// <summary>
    /// Item renderers are loaded for both lists, and the day list's centring callback is hooked so
    /// that scrolling updates the selected day.
    /// </summary>
    private void InitializeView()
    {
        mTitle = UnityHelper.GetLabel(transform, "Top/Title/Label");
        mTitle.text = "Top-up Giveaway";

        mInfoLabel = UnityHelper.GetLabel(transform, "Top/Title/InfoLabel");
        mInfoLabel.text = "Daily Gifts Giveaway，\nMeet today’s Top-up amount.,\nto receive[ffff00]Valuable Gift Pack[-]";

        mDayRwardLabel = UnityHelper.GetLabel(transform, "Center/DayRwardCanvas/Label");

      

        mReceiveBtn = UnityHelper.GetButton(transform, "Center/ReceiveBtn");
        mReceiveLabel = UnityHelper.GetLabel(mReceiveBtn.gameObject, "Label");

        mDayRechargeLabel = UnityHelper.GetLabel(transform, "PreviewCanvas/DayRechargeLabel");
        mActTimeLabel = UnityHelper.GetLabel(transform, "PreviewCanvas/ActTimeLabel");
        mSurTimeLabel = UnityHelper.GetLabel(transform, "PreviewCanvas/SurTimeLabel");

        mLuxuryBox = UnityHelper.GetButton(transform, "Top/LuxuryBox");
        mDayListPanel = UnityHelper.Get<UIPanel>(transform, "Center/DayRwardCanvas/ScrollView");

        mDayListContent = UnityHelper.Get<UIListContent>(mDayListPanel, "ListContent");
        mDayListContent.ItemRenderer = Load("RechargeRelaxRewardItemRenderer");
        mCenter = mDayListContent.transform.GetComponent<UICenterOnChild>();
        mCenter.onCenter = OnMoveDayList;

        mPreviewListContent = UnityHelper.Get<UIListContent>(transform, "PreviewCanvas/ScrollView/ListContent");
        mPreviewListContent.ItemRenderer = Load("RewardPreviewItemRenderer");
        mPreviewListContent.eventHandler = OnPreviewEvent;

    }

    /// <summary>
    /// The local variable shares the field's name. The field is assigned only after the luxury
    /// entry has been removed from listvo.
    /// </summary>
    private void OnOpen(object data)
    {
        RechargeRelaxValue mData = data as RechargeRelaxValue;

        mLuxuryBox.gameObject.SetActive(false);
        // An entry with day 999 is moved out of listvo into mLuxData, and the chest button is
        // shown. Both list views then bind to the remaining days only.
        for (int i = 0; i < mData.listvo.Count; i++)
        {
            RechargeRelaxAccListValue look = mData.listvo[i] as RechargeRelaxAccListValue;
            if (look.day == 999)
            {
                mLuxData = look;
                mData.listvo.RemoveAt(i);
                mLuxuryBox.gameObject.SetActive(true);
            }
        }

        this.mData = mData;
        mActTimeLabel.text = "Event Time:" + mData.time_str;
        mSurTimeLabel.text = "Remaining time:" + GetTimeString(mData.remainingTime);

        // The handler is removed before being added, so a repeated open does not register it
        // twice. No timer starts when the time has already run out.
        UpdateManager.GetInstance().RemoveTimerHandler(TimerHandler);
        if (mData.remainingTime > 0)
        {
            UpdateManager.GetInstance().AddTimerHandler(TimerHandler, 1);
        }

        // curDay is 1-based: curDay 3 selects listvo[2]. If the list is too short, the method
        // returns before the labels, button and lists are filled.
        if (mData.listvo.Count > mData.curDay - 1)
        {
            mCurReceive = mData.listvo[mData.curDay - 1] as RechargeRelaxAccListValue;
        }
        else
        {
            return;
        }

        mDayRwardLabel.text = "Every day top-up[ffff00]" + mCurReceive.ngold + "[-] Ingots to receive";
        mDayRechargeLabel.text = "Today's Top-up:[00ff00]" + mCurReceive.cgold + "/" + mCurReceive.ngold + "[-]";

        // Only has 1 enables the button; 0 and 2 disable it with different text. Other values
        // leave the button as it was.
        switch (mCurReceive.has)
        {
            case 0:
                mReceiveLabel.text = "Receive";
                mReceiveBtn.isEnabled = false;
                break;
            case 1:
                mReceiveLabel.text = "Receive";
                mReceiveBtn.isEnabled = true;
                break;
            case 2:
                mReceiveLabel.text = "Received.";
                mReceiveBtn.isEnabled = false;
                break;
        }

        mDayListContent.DataProvider = mData.listvo;
        mPreviewListContent.DataProvider = mData.listvo;

        // The list scrolls so the current day is first when enough items follow it to fill the
        // panel; otherwise it scrolls to the end. With itemSize 100, seven items and a 300 panel,
        // curDay 2 gives 600 > 300, so y is 100. curDay 6 gives 200, which is not > 300, so y is
        // 700 - 300 = 400.
        int weidth = mDayListContent.itemSize * mDayListContent.DataProvider.Count;
        int y = weidth - mDayListContent.itemSize * (mData.curDay - 1) > mDayListPanel.height
                    ? mDayListContent.itemSize * (mData.curDay - 1)
                    : weidth - (int)mDayListPanel.height;

        SpringPanel.Begin(mDayListPanel.gameObject,
                              new Vector3(
                                  72,
                                  mDayListPanel.transform.localPosition.y + y-58),
                              20);
    }

    /// <summary>
    /// Runs only after a claim succeeds. The selected entry is marked received locally, without
    /// fetching again, and its reward is shown.
    /// </summary>
    private void OnShowReceive(object data)
    {

        mCurReceive.has = 2;
        mReceiveLabel.text = "Received.";
        mReceiveBtn.isEnabled = false;
        RewardPopup.Show(mCurReceive.reward);
    }

    /// <summary>
    /// Labels follow the centred item. For has values 0, 1 and 2, the switch below sets the final
    /// button state, so has 1 enables the button on whichever day is centred.
    /// </summary>
    private void OnMoveDayList(GameObject go)
    {
        GameObject centeredObject = mCenter.centeredObject;
        if (centeredObject == null)
            return;
        var renderer = centeredObject.GetComponent<UIRechargeRelaxRewardItemRenderer>();
        var data = (renderer.Data as RechargeRelaxAccListValue);

        mDayRwardLabel.text = "Every day top-up[ffff00]" + data.ngold + "[-] Ingots to receive";
        mDayRechargeLabel.text = "Today's Top-up:[00ff00]" + data.cgold + "/" + data.ngold + "[-]";


        if (data.day == mData.curDay && data.has == 1)
        {
            mReceiveBtn.isEnabled = true;
        }
        else
        {
            mReceiveBtn.isEnabled = false;
        }

        mCurReceive = data;

        switch (mCurReceive.has)
        {
            case 0:
                mReceiveLabel.text = "Receive";
                mReceiveBtn.isEnabled = false;
                break;
            case 1:
                mReceiveLabel.text = "Receive";
                mReceiveBtn.isEnabled = true;
                break;
            case 2:
                mReceiveLabel.text = "Received.";
                mReceiveBtn.isEnabled = false;
                break;
        }

    }



    /// <summary>
    /// Example: 90061 seconds gives 1 day (86400), then 3661 left makes 1 hour, and 61 left makes 1
    /// minute and 1 second, shown as "1Day(s)1hours01Min(s)01Sec(s)".
    /// </summary>
    private string GetTimeString(int second)
    {
        return string.Format("{0:0}Day(s){1:0}hours{2:00}Min(s){3:00}Sec(s)",
            second / (60 * 60 * 24),
            second % (60 * 60 * 24) / (60 * 60),
            second % (60 * 60) / 60,
            second % (60 * 60) % 60);
    }

    /// <summary>
    /// Registered for one call per second. It counts down mData.remainingTime in place and
    /// unregisters itself at zero or when there is no data.
    /// </summary>
    private void TimerHandler()
    {
        if (mData == null || mData.remainingTime <= 0)
        {
            UpdateManager.GetInstance().RemoveTimerHandler(TimerHandler);
            return;
        }
        mData.remainingTime--;
        mSurTimeLabel.text = "Remaining time:" + GetTimeString(mData.remainingTime);
    }

    /// <summary>
    /// Only an entry with has 1 sends a claim; the model receives the day number of the selected
    /// entry.
    /// </summary>
    private void OnReceive()
    {
        if (mCurReceive.has == 1)
        {
            mModel.DoGetPayGoldGiveReward(mCurReceive.day);
        }
    }

    /// <summary>
    /// The current amount is shown green once it reaches the target and red before that. mLuxData
    /// is only set when the reply had a day-999 entry; otherwise the button stays hidden.
    /// </summary>
    private void OnLuxuryBox()
    {
        string info;
        if (mLuxData.cgold >= mLuxData.ngold)
        {
            info = "[f9fc06]Current Top-up : [-][00da00]" + mLuxData.cgold + "/" + mLuxData.ngold + "[-]";
        }
        else
        {
            info = "[f9fc06]Current Top-up : [-][ff0600]" + mLuxData.cgold + "/" + mLuxData.ngold + "[-]";
        }

        RewardPreviewPopup.Show(mLuxData.reward,
                                "Luxury Chest Preview",
                                "[fd330b]Top-up reach [00ffff]" + mLuxData.ngold + "[-] Ingot. After the end \nof the event, 'will receive[ab10a9] Luxury Pack.[-][-]",
                                info);
    }

    private void OnLuxReceive(object data)
    {
        mModel.DoGetPayGoldGiveReward(mLuxData.day);
    }

    /// <summary>
    /// Only "Preview_box" events from preview items are handled, and any other type is ignored.
    /// </summary>
    private void OnPreviewEvent(string type, object data)
    {
        switch (type)
        {
            case "Preview_box":
                RechargeRelaxAccListValue look = data as RechargeRelaxAccListValue;
                RewardPreviewPopup.Show(look.reward, "No." + look.day + "-Day chest");
                break;
        }
    }
}
