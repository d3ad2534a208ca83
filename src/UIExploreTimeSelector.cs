/*
 * Offers up to three exploration durations, read from all XmlExploreCost records with one per
 * button Time1 to Time3. The chosen duration goes out in seconds through onTrigger as "DoExplore".
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class UIExploreTimeSelector : UIScriptBehaviour
{
    UILabel[] mTimes;
    List<XmlExploreCost> mXmls;

    protected override void Start()
    {
        mTimes = new UILabel[3];
        for (int i = 1; i <= 3; ++i)
        {
            UIButton btn = UnityHelper.GetButton(this.transform, "Time" + i);
            mTimes[i - 1] = UnityHelper.GetLabel(btn, "Label");
            EventDelegate.Add(btn.onClick, OnClickTime);
        }
        
        UIButton CloseButton = UnityHelper.GetButton(this.transform, "Close");
        EventDelegate.Add(CloseButton.onClick, OnClickClose);

        mXmls = XmlModel.GetAll<XmlExploreCost>();

        base.Start();
    }

    protected override void CommitData()
    {
        for (int i = 0; i < mXmls.Count; ++i)
        {
            if(i < mTimes.Length)
            {
                // Length is whole hours after integer division, so 5400 shows as 1. The cost text
                // is the third comma-separated price field, or "Free" if price has fewer than
                // three fields. Records past the third get no label.
                int hour = mXmls[i].Length / 3600;
                string need = "Free";
                string[] strArray1 = mXmls[i].price.Split(',');
                if (strArray1.Length >= 3) need = strArray1[2];
                mTimes[i].text = "Exploration " + hour + " hours  " + need;
            }
        }
    }

    private void OnClickTime()
    {
        string name = UIButton.current.name;
        // The button name gives the 1-based index, so "Time2" selects mXmls[1].
        int idx = int.Parse(name.Replace("Time", string.Empty));
        if(onTrigger != null && idx <= mXmls.Count)
        {
            onTrigger("DoExplore", mXmls[idx - 1].Length);
        }
    }

    private void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
