/*
 * Shows one secret store entry: a child goods renderer for the item icon, the item's name, its
 * price with a currency icon, and a buy button. Clicking buy raises click_buy with the entry, and
 * clicking the icon shows the item's details.
 */
using UnityEngine;

public class UISecretStoreItemRenderer : UIItemRenderer {

    private GameObject  itemPrice   = null;

    private UILabel     labelItemName;
    private UILabel     labelItemPrice;

    private UISprite    spriteTypeIcon;
    private UIButton    buttonBuy;

    private GameObject  atlas;
    private GameObject  atlasBg;

    private object dataObject;

    private UIGoodsItemRenderer itemRenderer;
	
	protected override void Start() {

        itemPrice = UnityHelper.GetObject(transform, "ItemPrice");

        labelItemName   = UnityHelper.Get<UILabel>(transform, "ItemName");
        labelItemPrice  = UnityHelper.Get<UILabel>(itemPrice, "Price");

        buttonBuy       = UnityHelper.Get<UIButton>(transform, "Buy");
        spriteTypeIcon  = UnityHelper.GetSprite(itemPrice, "TypeIcon");

        EventDelegate.Add(buttonBuy.onClick, OnClickBuy);

        GameObject template         = AssetManager.LoadAtModule("GoodsItemRenderer", "Controls");
        GameObject goodsItemObj     = (GameObject) Instantiate(template);
        goodsItemObj.transform.parent = transform;
        goodsItemObj.transform.localScale = Vector3.one;
        // The goods item sits to the left of the name and price.
        goodsItemObj.transform.localPosition = new Vector3(-95.0f, -2.0f, 0.0f);

        itemRenderer = goodsItemObj.GetComponent<UIGoodsItemRenderer>();

        // base.Start runs last, after every child reference has been found and the goods renderer
        // exists.
        base.Start();
    }

    private void OnClickBuy() {

        AudioManager.PlayButtonSound();

        eventHandler.Invoke("click_buy", mData);
    }

    private void OnClickItem(string type, object data) {

        if ("clickGoodsItem" == type && null != data) {

            UIGoodsItemRenderer.ShowItem(data);
        }
    }

    protected override void CommitData() {

        // The cast throws for any data that is not a SecretStoreItemValue, and null data leaves
        // the view unchanged.
        SecretStoreItemValue secretStoreItemValue = (SecretStoreItemValue) mData;

        if (secretStoreItemValue != null) {

            if (null != itemRenderer) {

                ResourceValue resourceValue = new ResourceValue();

                resourceValue.bid = secretStoreItemValue.bid;
                resourceValue.id = secretStoreItemValue.id;
                resourceValue.num = secretStoreItemValue.num;

                // Only bid, id and num are copied. The goods renderer's own name label is hidden
                // because labelItemName shows the name.
                itemRenderer.Data = resourceValue.ToValueByBID();
                itemRenderer.eventHandler = OnClickItem;
                itemRenderer.GoodName.gameObject.SetActive(false);
            }

            XmlMystery xmlMystery = XmlModel.Get<XmlMystery>(secretStoreItemValue.sid);

            // The configured spend type selects the currency sprite; any other spend type keeps
            // the current sprite.
            if (99902 == xmlMystery.spend_type) {

                spriteTypeIcon.spriteName = "gold";

            } else if (99906 == xmlMystery.spend_type) {

                spriteTypeIcon.spriteName = "ghost";
            }

            labelItemPrice.text = "" + xmlMystery.spend_num;

            // Buying is enabled only while has is 0; the model sets it to 1 after a successful
            // purchase.
            buttonBuy.isEnabled = 0 == secretStoreItemValue.has;

            // Copied after Data has been set, so the name's text and color match the item.
            labelItemName.color = itemRenderer.GoodName.color;
            labelItemName.text = itemRenderer.GoodName.text;
        }
    }
}
