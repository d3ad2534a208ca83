/*
 * Wraps the three socket messages of the box activity and turns their replies into observer
 * notifications. A list reply becomes GetBoxKeyListResult, a use reply becomes UseBoxResult with
 * the reward list, and a purchase reply becomes BuyBoxResult.
 */
using UnityEngine;
using ValleTro;
using System.Collections.Generic;
using AssemblyCSharp;

public class BoxActivityModel : Model,IModel, IBoxActivityModel
{
	private SocketManager mSocket;		

	public BoxActivityModel()
	{
		mSocket = SocketManager.GetInstance();
		mSocket.RegisterCallback(22,8,new SocketCallback(GetBoxKeyListCallback),true);
		mSocket.RegisterCallback(3,13,new SocketCallback(UseDirectCallback),true);
		mSocket.RegisterCallback(22,4,new SocketCallback(BuyItemCallback),true);
	}
	
	private void GetBoxKeyListCallback(ASObject response, ASObject request)
	{
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if(ActionResult.Check(result,false)){
			BoxActivityVO val = ObjectHelper.Get<BoxActivityVO>(response);
			NotifyAnObserver("GetBoxKeyListResult",val);
		}
	}
	
	public void DoGetBoxKeyListRequest()
	{
		mSocket.PushMessage(22,8,null);
	}

	private void UseDirectCallback(ASObject response, ASObject request)
	{
		// Replies whose request has no "type" key are ignored. Every request built in these files
		// sets type to 1.
		if(!request.ContainsKey("type"))
		{
			return;
		}
		
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if(ActionResult.Check(result,false,true))
		{
			List<ResourceValue> list = ObjectHelper.Get<List<ResourceValue>>(response["list"]);
			
			NotifyAnObserver("UseBoxResult",list);
		}
	}
	
	public void DoUseDirect(ASObject args)
	{
		mSocket.PushMessage(3,13,args);
	}

	private void BuyItemCallback(ASObject response, ASObject request)
	{
		if(!request.ContainsKey("type"))
		{
			return;
		}
		
		ActionResult result = ObjectHelper.Get<ActionResult>(response);
		if(ActionResult.Check(response,false))
		{
			NotifyAnObserver("BuyBoxResult",null);
		}
		else if(result.status == 0)
		{
			LabelAlert.Show(result.msg,null);
		}
	}
	
	public void DoBuy(ASObject args)
	{
		mSocket.PushMessage(22,4,args);
	}
}
