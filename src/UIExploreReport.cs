/*
 * Window for the report list: Start sets a UIListContent to build ExploreReportRender items and
 * passes their events to onTrigger, and CommitData gives it a ListCollection. Back hides this
 * window.
 */
using UnityEngine;

public class UIExploreReport : UIScriptBehaviour {
  override protected void Start() {
    mScrollView = UnityHelper.Get<UIScrollView>(transform, "ScrollView");
    mLayout = UnityHelper.Get<UIListContent>(mScrollView, "Layout");
    mLayout.ItemRenderer = AssetManager.LoadAtModule("ExploreReportRender", "Explore");
    mLayout.eventHandler = onTrigger;

    UIButton back = UnityHelper.GetButton(transform, "Back");
    EventDelegate.Add(back.onClick, OnClickBack);
    base.Start();
  }

  override protected void CommitData() {
    ListCollection value = mData as ListCollection;
    if (value != null) {
      // The scroll view is reset before the data changes, so a new list does not open at the old
      // offset.
      mScrollView.ResetPosition();
      mLayout.DataProvider = value;
    }
  }

  private void OnClickBack() {
    this.gameObject.SetActive(false);
  }

  private UIScrollView mScrollView;
  private UIListContent mLayout;
}
