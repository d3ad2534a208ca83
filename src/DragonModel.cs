/*
 * Wraps the server messages of group 26 for smelting and recasting: the constructor registers
 * response handlers, the Do...Request methods push requests, and the handlers turn responses into
 * observer notifications. Recasting shares state with its caller, which sets Item and IsStart
 * before DoStartRecastRequest. The handler then fills Rewards and Gold and picks the notification
 * name from IsStart.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonModel : Model
{
	private SocketManager mSocketManager;

	private List<ResourceValue> mRewards;
	private int     mGold;
	private int		mIsStart;
	private ResourceValue mItem;

	public DragonModel()
	{
		mSocketManager = SocketManager.GetInstance();

		// Smelt List
		mSocketManager.RegisterCallback(26, 1, new SocketCallback(OnSmeltList), true);

		// Start Smelt
		mSocketManager.RegisterCallback(26, 3, new SocketCallback(OnStartSmelt), true);

		// Start Recast
		mSocketManager.RegisterCallback(26, 4, new SocketCallback(OnStartRecast), true);
	}

	private void OnSmeltList(ASObject response, ASObject request)
	{

	}

	public void DoSmeltListRequest()
	{
		mSocketManager.PushMessage(26, 1, null);
	}

	private void OnStartSmelt(ASObject response, ASObject request)
	{
		// The result is read before the check so the failure branch can show its message. Only the
		// FAIL status raises an alert; any other failure is silent.
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (ActionResult.Check(response["actionResult"], false))
		{
			List<ResourceValue> rewards = ObjectHelper.Get<List<ResourceValue>>(response["reward_info"]);
			NotifyAnObserver("StartSmeltResult", rewards);
		}
		else if (result.status == (int)ActionResult.ACTION_FAILED.FAIL)
		{
			LabelAlert.Show(result.msg, null);
		}
	}

	public void DoStartSmeltRequest(ASObject obj)
	{
		mSocketManager.PushMessage(26, 3, obj);
	}


	private void OnStartRecast(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], true))
		{
			List<ResourceValue> rewards = ObjectHelper.Get<List<ResourceValue>>(response["reward_info"]);
			mRewards = new List<ResourceValue>();
			for (int i=0; i<rewards.Count;i++)
			{
				// Silver entries get ctype "resource"; every other entry keeps the ctype the
				// server sent.
				if (rewards[i].bid == (int)EquipType.SILVER)
				{
					rewards[i].ctype = "resource";
				}
				mRewards.Add(rewards[i]);
			}

			// The item set through Item is appended after the server rewards, so it must be set
			// before the request is pushed.
			mRewards.Add(mItem);
			mGold		= (int)response["gold"];

			// 0 marks a preview request and anything else a confirmed recast; each name reaches a
			// different controller handler.
			if (mIsStart == 0)
			{
				NotifyAnObserver("StartRecastResult", null);
			}
			else
			{
				NotifyAnObserver("IsStartRecastResult", null);
			}
		}
	}

	public void DoStartRecastRequest(ASObject obj)
	{
		mSocketManager.PushMessage(26, 4, obj);
	}

	public List<ResourceValue> Rewards
	{
		get
		{
			return mRewards;
		}
		set
		{
			mRewards = value;
		}
	}

	public int Gold
	{
		get 
		{
			return mGold;
		}
	}


	public int IsStart
	{
		set
		{
			mIsStart = value;
		}
	}

	public ResourceValue Item
	{
		set
		{
			mItem = value;
		}
	}
}
