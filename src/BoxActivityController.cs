/*
 * Coordinates the box activity. It requests the box list, passes results to the main canvas, and
 * drives the buy canvas through a chain of purchase and use requests. mBoxBuy records which
 * purchase is pending, so OnBuyBoxResult knows the next step: after boxes it asks for keys, and
 * after keys it opens mUseNum boxes. mBoxVal holds the clicked slot and decides how the use result
 * is shown.
 */
using UnityEngine;
using ValleTro;
using AssemblyCSharp;
using System;
using System.Collections.Generic;

public class BoxActivityController : Controller
{
	private IBoxActivityModel mModel;
	private UIScriptBehaviour mCanvas;
	private UIScriptBehaviour mBoxActivityCanvas;
	private UIScriptBehaviour mBoxActivityRewardPopup;
	
	/// <summary>
	/// Pending step: 1 or 10 after a box purchase, 0 after a key purchase, and -1 once the use has
	/// been requested.
	/// </summary>
	private int mBoxBuy;
	private int mUseNum;//1 10
	
	private BoxActivityItemValue mBoxVal;
	
	protected override void Start ()
	{
		mModel = ModelManager.GetModel("BoxActivityModel") as IBoxActivityModel;
		mModel.DoGetBoxKeyListRequest();
		mModel.AddObserver("GetBoxKeyListResult",new NotificationObserver(OnGetBoxKeyListResult));
		mModel.AddObserver("BuyBoxResult",new NotificationObserver(OnBuyBoxResult));
		mModel.AddObserver("UseBoxResult",new NotificationObserver(OnUseBoxResult));
		
		mCanvas = ScriptManager.AddScript(gameObject,"BoxActivityCanvas");
		mCanvas.onTrigger = new TypeEventHandler(OnCanvasTrigger);
		
		GameObject go = UnityHelper.GetObject(transform, "BoxActivityBuyCanvas");
		mBoxActivityCanvas = ScriptManager.AddScript(go,"BoxActivityBuyCanvas");
		mBoxActivityCanvas.transform.localPosition = new Vector3(0,-Config.RealHeight/2);
		mBoxActivityCanvas.onTrigger = new TypeEventHandler(OnBuyCanvasTrigger);
		
		go = UnityHelper.GetObject(transform,"RewardPopup");
		mBoxActivityRewardPopup = ScriptManager.AddScript(go,"BoxActivityRewardPopup");
		mBoxActivityRewardPopup.transform.localPosition = new Vector3(0,-Config.RealHeight/2+20);
		mBoxActivityRewardPopup.onTrigger = new TypeEventHandler(OnRewardPopupTrigger);
		
		base.Start ();
	}
	
	protected override void OnDestroy ()
	{
		if(mModel!=null){
			mModel.RemoveObserver("GetBoxKeyListResult",new NotificationObserver(OnGetBoxKeyListResult));
			mModel.RemoveObserver("BuyBoxResult",new NotificationObserver(OnBuyBoxResult));
			mModel.RemoveObserver("UseBoxResult",new NotificationObserver(OnUseBoxResult));
			mModel = null;
		}
		
		base.OnDestroy ();
	}
	
	private void OnCanvasTrigger(string type,object data)
	{//70003 70002 70001
		if (type == "ClickBox") {
			
			mBoxVal = (BoxActivityItemValue)data;
			
			// Slots other than ctid 3 open the buy canvas. ctid 3 is handled here directly, with
			// no purchase step.
			if(mBoxVal.ctid != 3){
				
				mBoxActivityCanvas.gameObject.SetActive(true);
				mBoxActivityCanvas.Data = data;
				return;
			}else{
				
				if(mBoxVal.ctime == 0){
					ASObject da = new ASObject();
					da["type"] = 1;
					da["is_free"] = mBoxVal.ctid;
					mModel.DoUseDirect(da);
					return;
				}else{
					// iid and juid become the etids of the held box and key entries, with the last
					// match winning, or stay 0 when the item is not held.
					GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();
					int iid = 0;
					int jid = 70003 - mBoxVal.ctid +1;
					int juid = 0;
					int kid = 71003 - mBoxVal.ctid +1;
					
					for(int i = 0;i < globalModel.Direct.Count;i++){
						if(jid == globalModel.Direct[i].item_id){
							iid = globalModel.Direct[i].etid;
						}
						if(kid == globalModel.Direct[i].item_id){
							juid = globalModel.Direct[i].etid;
						}
					}
					
					// Only a missing box stops the request. When the box is held, only its etid is
					// sent, and juid changes only which alert text appears.
					if(iid == 0 && juid == 0){
						LabelAlert.Show("Need1" + XmlModel.Get<XmlItemDirect>(jid).name +"and"+XmlModel.Get<XmlItemDirect>(kid).name,null);
						return;
					}else if(iid == 0){
						LabelAlert.Show("Need1" + XmlModel.Get<XmlItemDirect>(jid).name,null);
						return;
					}else {
						ASObject da = new ASObject();
						da["type"] = 1;
						da["etid"] = iid;
						da["num"] = 1;
						mModel.DoUseDirect(da);
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// A step whose num is zero skips its purchase and moves on. BuyBox goes to the one-key check,
	/// BuyBoxTen to the ten-key check, and BuyKey to OnUseBox with mUseNum.
	/// </summary>
	private void OnBuyCanvasTrigger(string type, object data)
	{
		if (type == "BuyBox") {
			mUseNum = 1;
			ASObject obj = (ASObject)data;
			int num = (int)obj["num"];
			obj["type"] = 1;
			if(num > 0){
				mBoxBuy = 1;
				mModel.DoBuy(obj);
			}else{
				mBoxActivityCanvas.Call("OnClickOneKey");
			}
		}
		
		if (type == "BuyBoxTen") {
			mUseNum = 10;
			ASObject obj = (ASObject)data;
			int num = (int)obj["num"];
			obj["type"] = 1;
			if(num > 0){
				mBoxBuy = 10;
				mModel.DoBuy(obj);
			}else{
				mBoxActivityCanvas.Call("OnClickTenKey");
			}
		}
		
		if (type == "BuyKey") {
			ASObject obj = (ASObject)data;
			int num = (int)obj["num"];
			obj["type"] = 1;
			if(num > 0){
				mBoxBuy = 0;
				mModel.DoBuy(obj);
			}else{
				mBoxActivityCanvas.Call("OnUseBox",mUseNum);
			}
		}
		
		if(type == "UseBox")
		{
			ASObject obj = (ASObject)data;
			mModel.DoUseDirect(obj);
		}
		
	}
	
	private void OnGetBoxKeyListResult(object data)
	{
		mCanvas.Data = data;
	}
	
	/// <summary>
	/// Runs the step that follows the purchase that just succeeded.
	/// </summary>
	private void OnBuyBoxResult(object data)
	{
		if(mBoxBuy == 1 ){
			mBoxActivityCanvas.Call("OnClickOneKey");
		}
		else if(mBoxBuy == 10){
			mBoxActivityCanvas.Call("OnClickTenKey");
		}
		else if(mBoxBuy == 0 ){
			mBoxBuy = -1;
			mBoxActivityCanvas.Call("OnUseBox",mUseNum);
		}
	}
	
	private void OnUseBoxResult(object data)
	{
		// The local copy is updated without waiting for a new list: both counts drop by mUseNum
		// but not below 0, and ctime -1 marks the free attempt as used. Example: boxnum 3, keynum
		// 10 and mUseNum 10 give 0 and 0.
		if(mBoxVal.ctid != 3){
			mBoxActivityRewardPopup.gameObject.SetActive(true);
			mBoxActivityRewardPopup.Data = data;
			mBoxVal.boxnum =  Math.Max(mBoxVal.boxnum - mUseNum,0);
			mBoxVal.keynum =  Math.Max(mBoxVal.keynum - mUseNum,0);
			mBoxVal.ctime = -1;
			mBoxActivityCanvas.Call("OnCreateBtnPnl",mBoxVal);
		}else{
			List<ResourceValue> list = (List<ResourceValue>)data;
			RewardPopup.Show(list,CloseHand,string.Empty);
		}
	}
	
	/// <summary>
	/// Refreshes the list after the ctid 3 reward popup closes.
	/// </summary>
	private void CloseHand(object sender)
	{
		mModel.DoGetBoxKeyListRequest();
	}
	
	/// <summary>
	/// Closing the reward popup also resets and hides the buy canvas, then requests fresh counts.
	/// </summary>
	private void OnRewardPopupTrigger(string type,object data)
	{
		if (type == "ClosePopup") {
			mBoxActivityRewardPopup.gameObject.SetActive(false);
			mBoxActivityCanvas.Call("OnClickClose");
			mModel.DoGetBoxKeyListRequest();
		}
	}
}
