/*
 * Renders one shop offer from an XmlExploreShop row: CommitData parses the goods to exchange,
 * shows the count and the price, and passes the built goods value to the item renderer and the
 * description. Exchange raises "ClickExchange" with the XML row.
 */
using UnityEngine;

public class UIExploreShopRender : UIItemRenderer {
  override protected void Start() {
    mItem = UnityHelper.Get<UIGoodsItemRenderer>(transform, "Item");
    mNeed = UnityHelper.GetLabel(transform, "Need");
    mNumber = UnityHelper.GetLabel(mItem, "Label");
    mIcon = UnityHelper.GetSprite(transform, "Icon");
    mDescription = UnityHelper.GetLabel(transform, "Description");

    UIButton exchange = UnityHelper.GetButton(transform, "Exchange");
    EventDelegate.Add(exchange.onClick, OnClickExchange);
    base.Start();
  }

  override protected void CommitData() {
    XmlExploreShop value = mData as XmlExploreShop;
    if (value != null) {
      // Read as comma-separated bid, id and count, as in "3,1001,5". With fewer than three fields
      // the row stays unfilled.
      string[] strs = value.exchage_things.Split(',');
      if (strs.Length < 3) {
        return;
      }

      ResourceValue res = new ResourceValue();
      res.bid = int.Parse(strs[0]);
      res.id = int.Parse(strs[1]);
      mNumber.text = "Numbe:" + strs[2];
      // A nonzero exchange_cost is shown with the fuzhi icon, and otherwise exchange_costyb is
      // shown with the gold icon.
      if (value.exchange_cost != 0) {
        mIcon.spriteName = "fuzhi";
        mNeed.text = value.exchange_cost.ToString();
      } else {
        mIcon.spriteName = "gold";
        mNeed.text = value.exchange_costyb.ToString();
      }

      object obj = res.ToValueByBID();
      mItem.Data = obj;
      mDescription.text = GetDescription(obj);
    }
  }

  /// <summary>
  /// Picks the XML table from the runtime type of the value and returns that row's info text.
  /// Heroes are looked up by hero_id and the other kinds by item_id, and any other type gives an
  /// empty string.
  /// </summary>
  private string GetDescription(object value) {
    if (value is DirectValue) {
      DirectValue temp = (DirectValue)value;
      XmlItemDirect xml = XmlModel.Get<XmlItemDirect>(temp.item_id);
      return xml.info;
    } else if (value is TreasureValue) {
      TreasureValue temp = (TreasureValue)value;
      XmlItemTreasure xml = XmlModel.Get<XmlItemTreasure>(temp.item_id);
      return xml.info;
    } else if (value is TreasureFragmentValue) {
      TreasureFragmentValue temp = (TreasureFragmentValue)value;
      XmlItemTreasureFragment xml = XmlModel.Get<XmlItemTreasureFragment>(temp.item_id);
      return xml.info;
    } else if (value is EquipValue) {
      EquipValue temp = (EquipValue)value;
      XmlItemArm xml = XmlModel.Get<XmlItemArm>(temp.item_id);
      return xml.info;
    } else if (value is HeroValue) {
      HeroValue temp = (HeroValue)value;
      XmlHero xml = XmlModel.Get<XmlHero>(temp.hero_id);
      return xml.info;
    }
    return string.Empty;
  }

  private void OnClickExchange() {
    if (eventHandler != null) {
      eventHandler("ClickExchange", mData);
    }
  }

  private UILabel mNeed;
  private UILabel mNumber;
  private UISprite mIcon;
  private UILabel mDescription;
  private UIGoodsItemRenderer mItem;
}
