/*
 * Item renderer for one exploration area in a list: Start caches the child widgets by path, then
 * CommitData, given an ExploreNodeValue, looks up the area's XML row and fills the picture, the
 * name gradient, the opening conditions and the exploration status. Clicks go to the owning list
 * as "ClickNode" events.
 */
using UnityEngine;

public class UIExploreNodeRender : UIItemRenderer {
  override protected void Start() {
    mBackground = UnityHelper.GetSprite(transform, "Background");
    mCondition = UnityHelper.GetLabel(transform, "Condition");
    mLabel = UnityHelper.GetLabel(transform, "Label");
    mStatus = UnityHelper.GetLabel(transform, "Status");
    mTime = UnityHelper.GetLabel(transform, "Time");
    base.Start();
  }

  override protected void CommitData() {
    ExploreNodeValue value = mData as ExploreNodeValue;
    if (value != null) {
      XmlExploreArea area = XmlModel.Get<XmlExploreArea>(value.area_id);
      // If the area row is missing, every widget keeps its previous state.
      if (area == null) {
        return;
      }
      mBackground.spriteName = area.area_pic;
      mLabel.text = area.name;
      // This stays empty for area 6001, so that area's condition text gets no colour prefix.
      var colorLevel = string.Empty;
      if (area.id == 6001) {
        mLabel.gradientTop = new Color(0f, 0f, 1f);
        mLabel.gradientBottom = new Color(0f, 1f, 1f);
      } else if (area.id == 6002) {
        mLabel.gradientTop = new Color(1f, 0f, 1f);
        mLabel.gradientBottom = new Color(0.67f, 0f, 1f);
        colorLevel = "[0099ff]";
      } else {
        mLabel.gradientTop = new Color(1f, 1f, 0f);
        mLabel.gradientBottom = new Color(1f, 0f, 0f);
        colorLevel = "[ee00ff]";
      }

      // The condition label is hidden only when opened == 1 but filled only when opened == 0, so
      // any other value shows whatever text it already had.
      mCondition.gameObject.SetActive(value.opened != 1);
      if (value.opened == 0) {
        XmlExploreArea area_needed = XmlModel.Get<XmlExploreArea>(area.area_basis);
        if (area_needed == null) {
          mCondition.text = string.Empty;
          return;
        }
        string text = "Opening conditions:" + colorLevel + area_needed.name + "[-]\n";
        text += "  PVP Battle Score:[ff0000]" + area.open_need1 + "[-]";
        text += "  BOSS Battle Score:[ff0000]" + area.open_need2 + "[-]";
        mCondition.text = text;
      }

      // Status values other than 0, 1 and 2 leave the status and time labels unchanged.
      if (value.status == 0) {
        mStatus.gameObject.SetActive(false);
        mTime.gameObject.SetActive(false);
      } else if (value.status == 1) {
        // The time is in seconds and is cut to whole hours and minutes, so 3725 gives 1 hour and
        // 125 / 60 = 2 minutes, and the seconds are dropped.
        int h = value.time / 3600;
        int m = value.time % (3600) / 60;
        mStatus.gameObject.SetActive(true);
        mTime.gameObject.SetActive(true);
        mTime.text = "Remaining time:" + h + "hours" + m + "Min(s)";
        mTime.color = Color.yellow;
      } else if (value.status == 2) {
        mStatus.gameObject.SetActive(true);
        mTime.gameObject.SetActive(true);
        mTime.text = "Exploration completed.";
        mTime.color = Color.green;
      }
    }
  }

  private void OnClick() {
    if (eventHandler != null) {
      eventHandler("ClickNode", mData);
    }
  }

  private UISprite mBackground;
  private UILabel mCondition;
  private UILabel mLabel;
  private UILabel mStatus;
  private UILabel mTime;
}
