/*
 * Renders one hell store slot: a child goods renderer for the item, the item's name, the price
 * with a currency icon chosen from XmlHellShop's spend_type, and a buy button. The buy button
 * passes the slot's data to the owner's handler as CLICK_BUY. It is enabled only while the item's
 * has flag is 0.
 */
using UnityEngine;
using System;

/// <summary>
/// 地狱商店对象
/// </summary>
public class UIHellStoreItemRenderer : UIItemRenderer
{
	private GameObject itemPrice;
	private UILabel labelItemName;
	private UILabel labelItemPrice;
	private UISprite spriteTypeIcon;
	private UIButton buttonBuy;

	private GameObject atlas;
	private GameObject atlasBg;

	private object dataObject;
	private UIGoodsItemRenderer itemRenderer;

	protected override void Start()
	{
		itemPrice = UnityHelper.GetObject(transform, "ItemPrice");

		labelItemName = UnityHelper.Get<UILabel>(transform, "ItemName");
		labelItemPrice = UnityHelper.Get<UILabel>(itemPrice, "Price");
		buttonBuy = UnityHelper.Get<UIButton>(transform, "Buy");
		spriteTypeIcon = UnityHelper.GetSprite(itemPrice, "TypeIcon");

		EventDelegate.Add(buttonBuy.onClick, OnClickBuy);

		GameObject asset = AssetManager.LoadAtModule("GoodsItemRenderer", "Controls");
		GameObject go = GameObject.Instantiate(asset) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		// A goods renderer is created once per slot and reused for every data commit.
		go.transform.localPosition = new Vector3(-95f, -2f, 0f);
		
		itemRenderer = go.GetComponent<UIGoodsItemRenderer>();
		base.Start();
	}
	
	private void OnClickBuy()
	{
		AudioManager.PlayButtonSound();

		// Send message for model
		eventHandler(HellStoreEventType.CLICK_BUY, mData);
	}

	private void OnClickItem(string type, object data)
	{
		if (type == "clickGoodsItem" && data != null)
		{
			UIGoodsItemRenderer.ShowItem(data);
		}
	}

	protected override void CommitData()
	{
		HellStoreItemValue val = mData as HellStoreItemValue;
		if (val != null)
		{
			if (itemRenderer != null)
			{
				ResourceValue res = new ResourceValue();
				res.bid = val.bid;
				res.id = val.id;
				res.num = val.num;
				itemRenderer.Data = res.ToValueByBID();
				itemRenderer.eventHandler = OnClickItem;
				// The goods renderer's own name is hidden; its text and colour are copied to
				// labelItemName below, which reads them after Data has been set.
				itemRenderer.GoodName.gameObject.SetActive(false);
			}

			XmlHellShop shop = XmlModel.Get<XmlHellShop>(val.sid);
			var temp = shop.spend_type.Split(',');

			// Only an exact spend_type match, or a first and second part of 9 and 99902, changes
			// the icon; any other cost keeps whatever sprite the icon already had.
			if (shop.spend_type == "6,12093")
			{
				spriteTypeIcon.spriteName = "daoju_yanghun";
			}
            else if (temp[0] == "9" && temp[1] == "99902")
            {
                spriteTypeIcon.spriteName = "daoju_05";
            }

			labelItemPrice.text = shop.spend_num.ToString();

			buttonBuy.isEnabled = val.has == 0;

			labelItemName.color = itemRenderer.GoodName.color;
			labelItemName.text = itemRenderer.GoodName.text;
		}
	}
}
