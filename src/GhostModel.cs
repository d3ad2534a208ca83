/*
 * Holds the demon hunt state and exchanges socket messages with the server. Each Do method pushes
 * a request under ids 7 and 1 to 6, and the callback registered for the same ids parses the reply,
 * updates the public fields and notifies observers such as the hunt screen. The
 * isCheckHasCanExchange flag decides whether an open-exchange reply only reports a red-dot bool or
 * is passed on as the full list for the panel.
 */
using System.Collections.Generic;

public class GhostModel : Model
{
	private SocketManager mSocketManager;

	public GhostListValue ghostListValue;

	public List<GhostExchangeDataValue> ghostExchangeDataValue;

	public int selectGhostPos;

	public bool isShowingEffect;

	/// <summary>
	/// Count of caught targets. DoCatchGhost raises it early, and it is recounted from the server's
	/// list on list, refresh and failed-catch replies.
	/// </summary>
	public int nowCatchedGhost;

	public bool isNeedShowEffect;

	public int refreshCost;

	private List<ResourceValue> mResourcesValue;

	/// <summary>
	/// True sends open-exchange replies out as has_can_exchange, and false sends them as
	/// open_exchange_succeed.
	/// </summary>
	public bool isCheckHasCanExchange = true;

	public GhostModel()
	{
		this.mSocketManager = SocketManager.GetInstance();
		this.mSocketManager.RegisterCallback(7, 1, new SocketCallback(this.GetGhostListCallback), true);
		this.mSocketManager.RegisterCallback(7, 2, new SocketCallback(this.CatchGhostCallback), true);
		this.mSocketManager.RegisterCallback(7, 3, new SocketCallback(this.RefreshChooseCallback), true);
		this.mSocketManager.RegisterCallback(7, 4, new SocketCallback(this.OpenExchangeCallback), true);
		this.mSocketManager.RegisterCallback(7, 5, new SocketCallback(this.GhostExchangeCallback), true);
		this.mSocketManager.RegisterCallback(7, 6, new SocketCallback(this.GhostRefreshExchangeCallback), true);
	}

	private void GetGhostListCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], true))
		{
			this.ghostListValue = ObjectHelper.Get<GhostListValue>(response);
			this.CheckHasTargetGhost();
			this.CheckNowTargetGhostCount();
			this.isCheckHasCanExchange = true;
			// With the flag just set, this reply only updates the red dot.
			this.DoOpenExchange();
			base.NotifyAnObserver("get_ghost_list_succeed", this.ghostListValue);
		}
		else
		{
			LabelAlert.Show("No more demon catching attempts left today.！", null);
		}
	}

	private void CatchGhostCallback(ASObject response, ASObject request)
	{
		ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (actionResult.result == 1)
		{
			this.ghostListValue = ObjectHelper.Get<GhostListValue>(response);
			// There is no recount here, so the early increment from DoCatchGhost stands, and the
			// screen compares it with 4.
			this.CheckHasTargetGhost();
			this.isCheckHasCanExchange = true;
			this.DoOpenExchange();
			base.NotifyAnObserver("catch_ghost_succeed", this.ghostListValue);
		}
		else
		{
			// The recount undoes the early increment made for the catch that failed.
			this.CheckNowTargetGhostCount();
			base.NotifyAnObserver("catch_ghost_failed", this.ghostListValue);
			LabelAlert.Show(actionResult.msg, null);
		}
	}

	private void RefreshChooseCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], true))
		{
			this.ghostListValue = ObjectHelper.Get<GhostListValue>(response);
			this.CheckHasTargetGhost();
			this.CheckNowTargetGhostCount();
			base.NotifyAnObserver("get_ghost_list_succeed", this.ghostListValue);
		}
	}

	private void OpenExchangeCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], true))
		{
			this.ghostExchangeDataValue = ObjectHelper.Get<List<GhostExchangeDataValue>>(response["change"]);
			this.refreshCost = (int)response["gold"];
			if (this.isCheckHasCanExchange)
			{
				if (this.CheckHasCanExchange())
				{
					base.NotifyAnObserver("has_can_exchange", true);
				}
				else
				{
					base.NotifyAnObserver("has_can_exchange", false);
				}
			}
			else
			{
				base.NotifyAnObserver("open_exchange_succeed", this.ghostExchangeDataValue);
			}
		}
	}

	private void GhostExchangeCallback(ASObject response, ASObject request)
	{
		ActionResult actionResult = ObjectHelper.Get<ActionResult>(response);
		if (actionResult.result == 1)
		{
			// Shows the rewards gathered by DoGhostExchange, then reloads the exchange list.
			RewardPopup.Show(this.mResourcesValue, null, string.Empty);
			this.DoOpenExchange();
			base.NotifyAnObserver("has_can_exchange", false);
		}
		else
		{
			LabelAlert.Show(actionResult.msg, null);
		}
	}

	private void GhostRefreshExchangeCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], true))
		{
			LabelAlert.Show("Refreshed successfully", null);
			// Set to false so the reload fills the exchange panel.
			this.isCheckHasCanExchange = false;
			this.DoOpenExchange();
		}
	}

	private void CheckHasTargetGhost()
	{
		for (int i = 0; i < this.ghostListValue.choose.Count; i++)
		{
			for (int j = 0; j < this.ghostListValue.target.list.Count; j++)
			{
				// A slot becomes status 1 when its targetid matches a target that is still
				// uncaught, as with slot targetid 3 against target 3 with status 0. Slots are
				// never set back to 0 here.
				if (this.ghostListValue.choose[i].targetid == this.ghostListValue.target.list[j].target && this.ghostListValue.target.list[j].status == 0)
				{
					this.ghostListValue.choose[i].status = 1;
				}
			}
		}
	}

	private void CheckNowTargetGhostCount()
	{
		this.nowCatchedGhost = 0;
		for (int i = 0; i < this.ghostListValue.target.list.Count; i++)
		{
			if (this.ghostListValue.target.list[i].status == 1)
			{
				this.nowCatchedGhost++;
			}
		}
	}

	private void CheckHasGhostWhenCatch(int targetid)
	{
		for (int i = 0; i < this.ghostListValue.target.list.Count; i++)
		{
			// Adds at most one, for the first uncaught target that matches the id.
			if (this.ghostListValue.target.list[i].status == 0 && this.ghostListValue.target.list[i].target == targetid)
			{
				this.nowCatchedGhost++;
				break;
			}
		}
	}

	public bool CheckHasCanExchange()
	{
		// Reads the list that the open-exchange reply stores, so that reply must have arrived
		// first.
		for (int i = 0; i < this.ghostExchangeDataValue.Count; i++)
		{
			if (this.ghostExchangeDataValue[i].status == 1)
			{
				return true;
			}
		}
		return false;
	}

	public void DoGetGhostList()
	{
		this.mSocketManager.PushMessage(7, 1, null);
	}

	public void DoCatchGhost(int pos, int targetid)
	{
		this.selectGhostPos = pos;
		this.CheckHasGhostWhenCatch(targetid);
		ASObject aSObject = new ASObject();
		aSObject["pos"] = pos;
		this.mSocketManager.PushMessage(7, 2, aSObject);
	}

	public void DoRefreshChoose()
	{
		this.mSocketManager.PushMessage(7, 3, null);
	}

	public void DoOpenExchange()
	{
		this.mSocketManager.PushMessage(7, 4, null);
	}

	public void DoGhostExchange(int exid)
	{
		// Collects every claimable reward for the popup shown on success.
		this.mResourcesValue = new List<ResourceValue>();
		for (int i = 0; i < this.ghostExchangeDataValue.Count; i++)
		{
			if (this.ghostExchangeDataValue[i].status == 1)
			{
				this.mResourcesValue.Add(this.ghostExchangeDataValue[i].reward);
			}
		}
		ASObject body = new ASObject();
		this.mSocketManager.PushMessage(7, 5, body);
	}

	public void DoRefreshExchange()
	{
		this.mSocketManager.PushMessage(7, 6, null);
	}
}
