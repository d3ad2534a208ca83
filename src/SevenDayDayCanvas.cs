/*
 * Draws the seven day buttons and the event countdown. CommitData caps the opened day count at 7,
 * marks that day's button as selected by disabling it, and starts a countdown on the VO's
 * remainTime. Clicks on opened days fire ClickDay to the controller, and the help sprite on the
 * seventh button fires ClickHelp.
 */
using System.Collections.Generic;
using UnityEngine;

public class SevenDayDayCanvas : UIScriptBehaviour
{
    private List<UIButton> mBtn;
    private List<UILabel> mLbl;
    private UIButton mBtnHelp;
    private UILabel mLblTimeDesc;
    /// <summary>
    /// Highest selectable day, taken from info.days capped at 7.
    /// </summary>
    private int mDay;

    protected override void Start()
    {
        mBtn = new List<UIButton>();
        mLbl = new List<UILabel>();
        for (int i = 0; i < 7; i++)
        {
            mBtn.Add(UnityHelper.GetButton(transform, "Day/BtnDay" + (i + 1)));
            mLbl.Add(mBtn[i].GetComponentInChildren<UILabel>());
            EventDelegate.Add(mBtn[i].onClick, OnClickDay);
        }

        mBtnHelp = UnityHelper.GetButton(mBtn[6], "Sprite");
        EventDelegate.Add(mBtnHelp.onClick, OnClickHelp);

        mLblTimeDesc = UnityHelper.GetLabel(transform, "TimeCanvas/Label");
        mLblTimeDesc.text = string.Empty;
        mLblTimeDesc.MakePixelPerfect();

        base.Start();
    }
    
    private void OnDestroy()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
    }

    private void OnClickHelp()
    {
        if (onTrigger != null)
        {
            onTrigger("ClickHelp", null);
        }
    }

    private void OnClickDay()
    {
        // The day number comes from the button name after its first six characters, so BtnDay3
        // gives 3.
        int day = int.Parse(UIButton.current.name.Substring(6));
        if (day > mDay)
        {
            //Found it is not reached requirment and return
            LabelAlert.Show("The number of opening days not reached requirement");
            return;
        }
        if (onTrigger != null)
        {
            onTrigger("ClickDay", day);
        }
        for (int i = 0; i < mBtn.Count; i++)
        {
            // All buttons are re-enabled and the clicked one is disabled; with the disabled sprite
            // set in CommitData, this marks the current selection.
            mBtn[i].isEnabled = true;
        }
        UIButton.current.isEnabled = false;
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            SevenDayInfoVO info = (SevenDayInfoVO)mData;
            for (int i = 0; i < mBtn.Count; i++)
            {
                mBtn[i].isEnabled = true;
                mBtn[i].disabledSprite = "Btn_samllC_s3";
                mBtn[i].disabledColor = new Color(1, 1, 1);
                mLbl[i].color = new Color(1, 1, 1);
            }
            mDay = info.days > 7 ? 7 : info.days;
            mBtn[mDay - 1].isEnabled = false;

            //Time Description
            mLblTimeDesc.text = "[72ff00]Ending Time:" +"\n"+ info.endTime+"\n\n[ff0000]Rewards Remaining Time:"+ "\n" + SetLeftTime(info.remainTime);
            mLblTimeDesc.MakePixelPerfect();

            // Removing the handler first keeps a single registration when data is committed again.
            UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
            if (info.remainTime > 0)
            {
                UpdateManager.GetInstance().AddTimerHandler(TimeHandler, 1, -1);
            }
        }
    }

    private void TimeHandler()
    {
        SevenDayInfoVO info = (SevenDayInfoVO)mData;
        // Counts down on the same VO object that was committed, so its remainTime changes in
        // place.
        info.remainTime--;
        mLblTimeDesc.text = "[72ff00]Ending Time:" + "\n" + info.endTime + "\n\n[ff0000]Rewards Remaining Time:" + "\n" + SetLeftTime(info.remainTime);
        mLblTimeDesc.MakePixelPerfect();

        // The timer stops once the count drops below zero.
        if (info.remainTime < 0)
        {
            UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
        }
    }

    private string SetLeftTime(int time)
    {
        // Splits seconds into days, hours, minutes and seconds, padding all but days to two
        // digits; 90061 gives '1Day(s)01Hour(s)01Min(s)01Sec(s)'.
        int day = time / 3600 / 24;
        int hour = time / 3600 % 24;
        int min = time / 60 % 60;
        int sec = time % 60;

        string str = string.Empty;
        str += day + "Day(s)";
        if (hour < 10) str += "0";
        str += hour + "Hour(s)";
        if (min < 10) str += "0";
        str += min + "Min(s)";
        if (sec < 10) str += "0";
        str += sec + "Sec(s)";
        return str;
    }
}
