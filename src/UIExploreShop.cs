/*
 * Exchange shop window: Start sizes the scroll panel to the screen and fills a UIListLayout with
 * the ExploreModel's shop entries as ExploreShopRender items, passing their events to onTrigger.
 * CommitData shows mData as text, and Back raises "CloseShop".
 */
using UnityEngine;

public class UIExploreShop : UIScriptBehaviour {
  override protected void Start() {
    mFuzhi = UnityHelper.GetLabel(transform, "Fuzhi/Value");
    mScrollView = UnityHelper.Get<UIScrollView>(transform, "ScrollView");
    mLayout = UnityHelper.Get<UIListLayout>(mScrollView, "Layout");
    mLayout.ItemRenderer = AssetManager.LoadAtModule("ExploreShopRender", "Explore");
    mLayout.EventHandler = onTrigger;

    UIPanel panel = mScrollView.GetComponent<UIPanel>();
    Vector4 region = panel.baseClipRegion;
    // Clip height is the screen height minus 316, centred at -height/2 so its top edge stays at
    // the panel origin, for example 1136 gives a height of 820 centred at -410.
    region.w = Config.RealHeight - 316;
    region.y = -region.w / 2;
    panel.baseClipRegion = region;

    UIWidget outline = UnityHelper.Get<UIWidget>(transform, "Outline");
    outline.height = (int)region.w;    

    mModel = ModelManager.GetModel<ExploreModel>();
    mLayout.DataProvider = new ListCollection(mModel.Shops);

    UIButton back = UnityHelper.GetButton(transform, "Back");
    EventDelegate.Add(back.onClick, OnClickBack);

    base.Start();
  }

  override protected void CommitData() {
    if (mData != null) {
      mFuzhi.text = mData.ToString();
    }
  }

  private void OnClickBack() {
    if (onTrigger != null) {
      onTrigger("CloseShop", null);
    }
  }

  private UILabel mFuzhi;
  private UIScrollView mScrollView;
  private UIListLayout mLayout;
  private ExploreModel mModel;
}
