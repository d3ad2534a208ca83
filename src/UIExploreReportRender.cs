/*
 * Renders one battle report row: CommitData fills the time, the type and the result sprite from an
 * ExploreReportValue and passes the whole value to both head renderers. Check raises
 * "DoCheckReport" with the row's data.
 */
using System;
using UnityEngine;

public class UIExploreReportRender : UIItemRenderer {
  override protected void Start() {
    mTime = UnityHelper.GetLabel(transform, "Title/Time");
    mType = UnityHelper.GetLabel(transform, "Title/Type");
    mResult = UnityHelper.GetSprite(transform, "Result");
    mAttacker = UnityHelper.Get<UIExploreHeadRender>(transform, "Attacker");
    mDefender = UnityHelper.Get<UIExploreHeadRender>(transform, "Defender");

    UIButton check = UnityHelper.GetButton(transform, "Check");
    EventDelegate.Add(check.onClick, OnClickCheck);
    base.Start();
  }

  override protected void CommitData() {
    ExploreReportValue value = mData as ExploreReportValue;
    if (value != null) {
      DateTime date = TimeHelper.GetTime(value.btime);
      // Shows a two-digit clock from TimeHelper's DateTime, so 9:05:03 appears as 09:05:03, and
      // the date is left out.
      string time = string.Format("{0:00}:{1:00}:{2:00}", date.Hour, date.Minute, date.Second);
      mTime.text = "Time" + time;
      // Any etype other than 3 is labelled as player loot.
      mType.text = value.etype == 3 ? "BOSSBattle" : "Player Loot";
      mResult.spriteName = value.win == 1 ? "win" : "lose";
      mAttacker.Data = value;
      mDefender.Data = value;
    }
  }

  private void OnClickCheck() {
    if (eventHandler != null) {
      eventHandler("DoCheckReport", mData);
    }
  }

  private UILabel mTime;
  private UILabel mType;
  private UISprite mResult;
  private UIExploreHeadRender mAttacker;
  private UIExploreHeadRender mDefender;
}
