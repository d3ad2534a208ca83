/*
 * Holds the fight feature's state and exchanges messages with the server through SocketManager.
 * The constructor registers three reply handlers, and the Do methods send the matching requests.
 * Each successful reply stores its data and notifies observers by name: FightingInitResult,
 * FightingAddResult or FightingMailInfoResult. After being notified, views read mFightingInfoVO
 * and the two ListCollections directly.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingModel : Model
{
	private SocketManager mSocketManager;
	public FightingDayVO mFightingInfoVO;
	public ListCollection mFightingBattleListContent;
	public ListCollection mFightingMailInfoListContent;
	
	public FightingModel()
	{
		mSocketManager = SocketManager.GetInstance();
		mSocketManager.RegisterCallback(34, 1, FightingCallback, true);
		mSocketManager.RegisterCallback(34, 2, FightingAddCallback, true);
		mSocketManager.RegisterCallback(34, 3, FightingOpenServerFightCallback, true);
	}
	
	/// <summary>
	/// On success, replaces mFightingInfoVO and builds a fresh battle list from info.battle before
	/// notifying, so observers never see the old list. On failure the stored data stays unchanged
	/// and the server message is shown.
	/// </summary>
	private void FightingCallback(ASObject response,ASObject request)
	{
		ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (actionResult.result == 1)
		{
			mFightingInfoVO = ObjectHelper.Get<FightingDayVO>(response);
			
			mFightingBattleListContent = new ListCollection();
			
			foreach (FightingBattleVO battle in mFightingInfoVO.info.battle)
			{
				mFightingBattleListContent.Add(battle);
			}
			
			NotifyAnObserver("FightingInitResult", null);
			Logger.Log("Restless Battle initialization data returning.");
		}
		else
		{
			Alert.Show(actionResult.msg);
			Logger.Log("Restless Battle initialization data returning error.");
		}
	}
	
	private void FightingAddCallback(ASObject response,ASObject request)
	{
		// Ignored when the check fails or no fight data has arrived yet. The new attribute
		// replaces the attacker's, and costnum is raised here rather than re-read, so SetAddState
		// then prices the next bonus one row further on.
		if (ActionResult.Check(response["actionResult"]) && mFightingInfoVO != null)
		{
			mFightingInfoVO.info.akinfo.attribute = ObjectHelper.Get<FightingAttributeVO>(response["attribute"]);
			mFightingInfoVO.info.akinfo.costnum = mFightingInfoVO.info.akinfo.costnum + 1;
			NotifyAnObserver("FightingAddResult", null);
		}
	}
	
	/// <summary>
	/// Rebuilds the mail list from "mailinfo" on each success, replacing any earlier list;
	/// observers are notified even when it is empty.
	/// </summary>
	private void FightingOpenServerFightCallback(ASObject response,ASObject request)
	{
		ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (actionResult.result == 1)
		{
			mFightingMailInfoListContent = new ListCollection();
			
			object[] mailInfoList = response["mailinfo"] as object[];
			foreach (ASObject mailInfo in mailInfoList)
			{
				FightingMailInfoVO fightingMail = ObjectHelper.Get<FightingMailInfoVO>(mailInfo);
				
				mFightingMailInfoListContent.Add(fightingMail);
			}
			
			NotifyAnObserver("FightingMailInfoResult", null);
		}
		else
		{
			Alert.Show(actionResult.msg);
			Logger.Log("Restless Battle initialization data returning error.");
		}
	}
	
	/// <summary>
	/// active is 0 for plain loads (page start and the end of the countdown) and 1 from the Fight
	/// button.
	/// </summary>
	public void DoInitializeFighting(int active = 0)
	{
		ASObject data = new ASObject();
		data["active"] = active;
		mSocketManager.PushMessage(34, 1, data);
		Logger.Log("Request Restless Battle data initialization.！");
	}
	
	public void DoInitializeFightingAdd()
	{
		mSocketManager.PushMessage(34, 2, null);
		Logger.Log("Request Restless Battle bonus data.！");
	}
	
	public void DoInitializeFightingMailInfo()
	{
		mSocketManager.PushMessage(34, 3, null);
		Logger.Log("Request Restless Battle information data.！");
	}
	
	/// <summary>
	/// Parses "type,id,count", so "1,2,3" gives type 1, id 2 and count 3; fewer fields or
	/// non-numeric text throw.
	/// </summary>
	public ItemValue GetResourceValue(string resourceStr)
	{
		string[] str = resourceStr.Split(',');
		return new ItemValue(){
			type = int.Parse(str[0]),
			id = int.Parse(str[1]),
			count = int.Parse(str[2])
		};
	}
}
