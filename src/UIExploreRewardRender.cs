/*
 * Summary block for one kind of exploration reward, chosen by the type field: CommitData casts
 * mData to that type's value class and writes the message, CreateRewardRender syncs one goods item
 * per reward, and Layout puts the grid under the label and sizes the background. The height
 * property returns that background height, or 0 before Start.
 */
using UnityEngine;

public class UIExploreRewardRender : UIScriptBehaviour {
  public enum Type {
    Common,
    Boss,
    PvPWin,
    PvpLost
  }

  /// <summary>
  /// This must match mData: Common expects ExploreCommonValue and Boss expects ExploreBossValue,
  /// while both PvP types expect ExplorePvPValue and read its win or lost part.
  /// </summary>
  public Type type = Type.Common;

  override protected void Start() {
    mLabel = UnityHelper.GetLabel(transform, "Label");
    mReward = UnityHelper.Get<UIGrid>(transform, "Reward");
    mBackground = UnityHelper.GetSprite(transform, "Background");
    mItemRender = AssetManager.LoadAtControls("GoodsItemRenderer");
    base.Start();
  }

  override protected void CommitData() {
    if (type == Type.Common) {
      ExploreCommonValue value = mData as ExploreCommonValue;
      mLabel.text = "A total of [ff7700]" + value.proc + "[-] exploration completed, killed monsters [ff7700]" + value.win + "[-] times, obtained:";
      CreateRewardRender(value.reward);
      // Rows hold five items and round up, so 7 rewards give 6 / 5 + 1 = 2 rows, and an empty
      // array gives -1 / 5 + 1 = 1 because integer division truncates toward zero.
      int row = (value.reward.Length - 1) / 5 + 1;
      Layout(row);
    } else if (type == Type.Boss) {
      ExploreBossValue value = mData as ExploreBossValue;
      mLabel.text = "Found BOSS monsters [ff7700]" + value.proc + "[-], successfully defeated [ff7700]" + value.win + "[-] times, failure[ff0000] " + value.lost + "[-] times, obtained Dragon Balls[ea00ff](The Dragon Ball will be saved to your faction directly later, players that join no faction will not receive Dragon Balls)[-]:";
      CreateRewardRender(value.reward);
      int row = (value.reward.Length - 1) / 5 + 1;
      Layout(row);
    } else if (type == Type.PvPWin) {
      ExplorePvPValue value = mData as ExplorePvPValue;
      mLabel.text = "You encountered and successfully looted other faction members [ff7700]" + value.win.proc + "[-] times, obtained:";
      CreateRewardRender(value.win.reward);
      int row = (value.win.reward.Length - 1) / 5 + 1;
      Layout(row);
    } else if (type == Type.PvpLost) {
      ExplorePvPValue value = mData as ExplorePvPValue;
      mLabel.text = "You are looted by other faction members [ff7700]" + value.lost.proc + "[-] times, lost:";
      CreateRewardRender(value.lost.reward);
      int row = (value.lost.reward.Length - 1) / 5 + 1;
      Layout(row);
    }
  }

  /// <summary>
  /// Reuses the goods renderers already under the grid. It creates more if there are too few and
  /// destroys the extra ones otherwise, then gives each reward's converted value to a renderer by
  /// index.
  /// </summary>
  private void CreateRewardRender(ResourceValue[] list) {
    UIGoodsItemRenderer[] renders = mReward.GetComponentsInChildren<UIGoodsItemRenderer>();
    if (renders.Length < list.Length) {
      for (int i = renders.Length; i < list.Length; i++) {
        var renderGo = Instantiate(mItemRender) as GameObject;
        renderGo.transform.parent = mReward.transform;
        renderGo.transform.localScale = Vector3.one;
        var render = renderGo.GetComponent<UIGoodsItemRenderer>();
        render.eventHandler = OnClickRender;
      }
    } else {
      for (int i = list.Length; i < renders.Length; i++) {
        Destroy(renders[i].gameObject);
      }
    }

    renders = mReward.GetComponentsInChildren<UIGoodsItemRenderer>();
    for (int i = 0; i < list.Length; i++) {
      if (i < renders.Length) {
        renders[i].Data = list[i].ToValue();
      }
    }

    // Tells the UIGrid to lay out its children again after their count changed.
    mReward.repositionNow = true;
  }

  private void Layout(int row) {
    Vector3 location = mReward.transform.localPosition;
    // The grid's top is placed 48 units below the bottom edge of the label.
    location.y = mLabel.transform.localPosition.y - mLabel.height - 48;
    mReward.transform.localPosition = location;

    // Example: a label at y = -20 with height 60 and 2 rows gives 20 + 60 + 240 + 10 = 330.
    var height = - mLabel.transform.localPosition.y + mLabel.height + row * 120 + 10;
    mBackground.height = (int)height;
  }

  private void OnClickRender(string type, object data) {
    UIGoodsItemRenderer.ShowItem(data);
  }

  public int height {
    get { return mBackground != null ? mBackground.height : 0; }
  }

  private UILabel mLabel;
  private UIGrid mReward;
  private UISprite mBackground;
  private GameObject mItemRender;
}
