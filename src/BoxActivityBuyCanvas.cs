/*
 * Purchase window for one box slot. It shows held counts and gold prices for the slot's box and
 * key items, and turns its buttons into trigger events for the controller. CommitData finds shop
 * and item records from ids derived from ctid. A click asks to buy the missing boxes; the
 * controller then calls OnClickOneKey or OnClickTenKey for the missing keys, and finally OnUseBox.
 * The main window and the follow-up panel each have one and ten buttons, and both sets share the
 * same handlers.
 */
using UnityEngine;
using ValleTro;
using AssemblyCSharp;
using System;
using System.Collections.Generic;
using GameDataEditor;

public class BoxActivityBuyCanvas : UIScriptBehaviour
{
	private UIButton mBtnOne;
	private UILabel mLblOne;
	private UIButton mBtnTen;
	private UILabel mLblTen;
	
	private UIButton mBtnOneMore;
	private UILabel mLblOneMore;
	private UIButton mBtnTenMore;
	private UILabel mLblTenMore;
	
	private UILabel mLblBoxNum;
	private UILabel mLblKeyNum;
	
	private UILabel mLblBuyBox;
	private UILabel mLblBuyKey;
	
	private Transform mBtnPnl;
	private Transform mWin;

	private UIButton mBtnClose;
	
	private UISprite mBox;
	private UISprite mKey;
	/// <summary>
	/// Starts with the follow-up panel hidden and the main window shown; OnCreateBtnPnl and
	/// OnClickClose switch between these two.
	/// </summary>
	protected override void Start()
	{
		mBtnPnl = UnityHelper.Get<Transform> (transform, "BtnCanvas");
		mBtnPnl.gameObject.SetActive (false);
		mWin = UnityHelper.Get<Transform> (transform, "Win");
		mWin.gameObject.SetActive (true);


		mBtnOne = UnityHelper.GetButton (transform, "Win/OneBtn");
		EventDelegate.Add (mBtnOne.onClick,new EventDelegate.Callback (OnClickOne));
		mBtnTen = UnityHelper.GetButton (transform, "Win/TenBtn");
		EventDelegate.Add (mBtnTen.onClick,new EventDelegate.Callback (OnClickTen));

		mBtnOneMore = UnityHelper.GetButton (transform, "BtnCanvas/BtnOne");
		EventDelegate.Add (mBtnOneMore.onClick,new EventDelegate.Callback (OnClickOne));
		mBtnTenMore = UnityHelper.GetButton (transform, "BtnCanvas/BtnTen");
		EventDelegate.Add (mBtnTenMore.onClick,new EventDelegate.Callback (OnClickTen));

		mLblOne = UnityHelper.GetLabel (mBtnOne.gameObject,"OneNum");
		mLblOne.text = string.Empty;
		mLblOne.MakePixelPerfect();
		mLblTen = UnityHelper.GetLabel (mBtnTen.gameObject,"TenNum");
		mLblTen.text = string.Empty;
		mLblTen.MakePixelPerfect();

		mLblOneMore = UnityHelper.GetLabel (mBtnOneMore.gameObject,"Gold/Label");
		mLblOneMore.text = string.Empty;
		mLblOneMore.MakePixelPerfect();
		mLblTenMore = UnityHelper.GetLabel (mBtnTenMore.gameObject,"Gold/Label");
		mLblTenMore.text = string.Empty;
		mLblTenMore.MakePixelPerfect();

		mLblBoxNum = UnityHelper.GetLabel(transform,"HaveCanvas/LabelDesc/Box/Label");
		mLblBoxNum.text = string.Empty;
		mLblBoxNum.MakePixelPerfect();

		mLblKeyNum = UnityHelper.GetLabel(transform,"HaveCanvas/LabelDesc/Key/Label");
		mLblKeyNum.text = string.Empty;
		mLblKeyNum.MakePixelPerfect();
		
		UILabel mLblTitle =  UnityHelper.GetLabel(transform,"Win/Tittle/Label");
		mLblTitle.text = "Lucky Box";
		mLblTitle.MakePixelPerfect();
		
		UILabel mLblVip = UnityHelper.GetLabel(transform,"Win/InfoLabel/Label");
		mLblVip.text = "vip" + GlobalModel.GetUser().vip_lv;
		mLblVip.MakePixelPerfect();
		
		mLblBuyBox = UnityHelper.GetLabel(transform,"Win/Label/Box/Label");
		mLblBuyBox.text = string.Empty;
		mLblBuyBox.MakePixelPerfect();
		
		mLblBuyKey = UnityHelper.GetLabel(transform,"Win/Label/Key/Label");
		mLblBuyKey.text = string.Empty;
		mLblBuyKey.MakePixelPerfect();
		
		mBtnClose = UnityHelper.GetButton (transform,"Win/CloseBtn");
		EventDelegate.Add (mBtnClose.onClick, new EventDelegate.Callback(OnClickClose));
		
		mBox = UnityHelper.GetSprite(transform,"HaveCanvas/LabelDesc/Box");
		mKey = UnityHelper.GetSprite(transform,"HaveCanvas/LabelDesc/Key");

		base.Start ();
	}
	
	/// <summary>
	/// Resets to the window layout before hiding, so the next activation opens on the main window
	/// rather than the follow-up panel.
	/// </summary>
	public void OnClickClose()
	{
		mBtnPnl.gameObject.SetActive (false);
		mWin.gameObject.SetActive (true);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Called by name from the controller after boxes are opened, with an item value whose counts
	/// are already reduced and whose ctime is -1.
	/// </summary>
	public void OnCreateBtnPnl(object data)
	{
		mBtnPnl.gameObject.SetActive (true);
		mWin.gameObject.SetActive (false);
		Data = data;
	}

	/// <summary>
	/// num is the number of boxes missing to reach ten, never negative: boxnum 3 gives 7, boxnum 12
	/// gives 0. The box item id is 70003 - ctid + 1, so ctid 1 gives 70003 and ctid 3 gives 70001.
	/// A zero num still raises BuyBoxTen, and the controller then skips the purchase.
	/// </summary>
	private void OnClickTen()
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;
		int num = Math.Max (10 -val.boxnum,0);
		ASObject data = new ASObject ();		
		if (onTrigger != null) {
			data["shopid"] = OnCreateShopId(70003 - val.ctid +1);
			data["num"] = num;
			onTrigger ("BuyBoxTen", data);
		}
	}
	
	/// <summary>
	/// Same rule for keys against ten, using the key item id 71003 - ctid + 1. The controller
	/// invokes it by name once boxes are covered; a zero num sends it straight to OnUseBox.
	/// </summary>
	public void OnClickTenKey()
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;
		int num = Math.Max (10 -val.keynum,0);
		ASObject data = new ASObject ();		
		if (onTrigger != null) {
			data["shopid"] = OnCreateShopId(71003 - val.ctid +1);
			data["num"] = num;
			onTrigger ("BuyKey", data);
		}
	}
	
	
	private void OnClickOne()
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;
		int num = Math.Max (1 -val.boxnum,0);
		ASObject data = new ASObject ();		
		if (onTrigger != null) {
			data["shopid"] = OnCreateShopId(70003 - val.ctid +1);
			data["num"] = num;
			onTrigger ("BuyBox", data);
		}
	}
	
	public void OnClickOneKey()
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;
		int num = Math.Max (1 -val.keynum,0);
		ASObject data = new ASObject ();		
		if (onTrigger != null) {
			data["shopid"] = OnCreateShopId(71003 - val.ctid +1);
			data["num"] = num;
			onTrigger ("BuyKey", data);
		}
	}
	
	/// <summary>
	/// Matches cid against the second comma field of each shop record's goods_show. The last match
	/// wins, and 0 is returned when nothing matches. A goods_show with fewer than two fields, or a
	/// non-numeric second field, makes the parse throw.
	/// </summary>
	private int OnCreateShopId(int cid)
	{
		List<XmlItemShop> allitem = XmlModel.GetAll<XmlItemShop>();
		int itemshopid = 0;
		for (int i = 0; i < allitem.Count; i++) {
			string[] shows = allitem[i].goods_show.Split(',');
			
			if(cid == int.Parse(shows[1])){
				itemshopid = allitem[i].id;
			}
		}
		return itemshopid;
	}
	
	/// <summary>
	/// Uses the etid of the held entry whose item_id is the box item id; the last match wins, and 0
	/// is used if none matches. The controller forwards UseBox to the model unchanged.
	/// </summary>
	public void OnUseBox(int num)
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;
		GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();

		int iid = 70003 - val.ctid +1;
		int oneetid = 0;
		for(int i = 0;i < globalModel.Direct.Count;i++){
			if(iid == globalModel.Direct[i].item_id){
				oneetid = globalModel.Direct[i].etid;
			}
		}

		ASObject data = new ASObject();
		
		if(onTrigger!=null){
			data["type"] = 1;
			data["etid"] = oneetid;
			data["num"] = num;
			onTrigger("UseBox",data);
		}
	}


	/// <summary>
	/// Requests a free opening: is_free carries ctid, and no etid or num is sent.
	/// </summary>
	private void OnFree()
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;

		ASObject data = new ASObject();
		
		if(onTrigger!=null){
			data["type"] = 1;
			data["is_free"] = val.ctid;
			onTrigger("UseBox",data);
		}
	}
	
	protected override void CommitData ()
	{
		if (mData != null) {

			BoxActivityItemValue val = (BoxActivityItemValue)mData;

			// oneshop and onedirect describe the box item, while tenshop and tendirect describe
			// the key item; they are not one and ten purchases.
			XmlItemShop oneshop = XmlModel.Get<XmlItemShop>(OnCreateShopId(70003 - val.ctid +1));
			XmlItemShop tenshop = XmlModel.Get<XmlItemShop>(OnCreateShopId(71003 - val.ctid +1));
			XmlItemDirect onedirect = XmlModel.Get<XmlItemDirect>(70003 - val.ctid +1);
			XmlItemDirect tendirect = XmlModel.Get<XmlItemDirect>(71003 - val.ctid +1);
			mBox.spriteName = onedirect.head_icon;
			mBox.width = 60;
			mBox.height = 60;
			mKey.spriteName = tendirect.head_icon;
			mKey.width = 60;
			mKey.height = 60;

			// Each price is the cost of the missing boxes plus the cost of the missing keys, each
			// scaled by dis and floored separately. Example: boxnum 3, keynum 0, box cost 100, key
			// cost 50, dis 0.8. The one price is 0 + floor(1*50*0.8) = 40. The ten price is
			// floor(7*100*0.8) + floor(10*50*0.8) = 560 + 400 = 960.
			double oneprice = Math.Floor((Math.Max (1 - val.boxnum, 0) * oneshop.gold_cost) * val.dis) + Math.Floor((Math.Max (1 - val.keynum, 0) * tenshop.gold_cost) * val.dis);
			double tenprice = Math.Floor((Math.Max (10 - val.boxnum, 0) * oneshop.gold_cost) * val.dis) + Math.Floor((Math.Max (10 - val.keynum, 0) * tenshop.gold_cost) * val.dis);
			mLblOne.text = oneprice.ToString();
			mLblOne.MakePixelPerfect();
			mLblOneMore.text = oneprice.ToString();
			mLblOneMore.MakePixelPerfect();
			mLblTen.text = tenprice.ToString();
			mLblTen.MakePixelPerfect();
			mLblTenMore.text = tenprice.ToString();
			mLblTenMore.MakePixelPerfect();

			mLblBoxNum.text = val.boxnum.ToString();
			mLblBoxNum.MakePixelPerfect();

			mLblKeyNum.text = val.keynum.ToString();
			mLblKeyNum.MakePixelPerfect();

			mLblBuyBox.text = val.bbox.ToString();
			mLblBuyBox.MakePixelPerfect();

			mLblBuyKey.text = val.bkey.ToString();
			mLblBuyKey.MakePixelPerfect();

			// ctime 0 means a free opening is ready, so the window is hidden and the free use is
			// sent at once, without a purchase step.
			if(val.ctime == 0){
				mWin.gameObject.SetActive(false);
				OnFree();
			}
		}

	}
}
