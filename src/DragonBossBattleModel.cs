/*
 * Client side of the family dragon-boss battle. Its constructor binds server replies to handlers
 * by module and command id, its Do...Request methods send the matching messages, and the handlers
 * turn replies into named observer notifications for the UI. Several replies (a successful dragon
 * call, a fight result of 1, a cold-time message) trigger a fresh boss-info request, so the view
 * is refreshed from the server. Starting a fight goes through BattleModel rather than a socket
 * push, using a temporary pair of observers.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonBossBattleModel : Model
{
	private SocketManager mSocketManager;
	
	private BattleModel mBattleModel;
	
	public DragonBossBattleModel()
	{
		mSocketManager = SocketManager.GetInstance();
		
		mBattleModel = ModelManager.GetModel<BattleModel>();
		
		// 9/39 through 9/46 pair with the request methods below; 130/1, 100/117 and 100/118 are
		// only received.
		mSocketManager.RegisterCallback(9, 39, new SocketCallback(GetFamilyBossInfoCallback), true);
		
		mSocketManager.RegisterCallback(9, 40, new SocketCallback(CallDragonCallback), true);

        mSocketManager.RegisterCallback(9, 41, new SocketCallback(FamilyInspirProcCallback), true);

        mSocketManager.RegisterCallback(9, 42, new SocketCallback(BeginFamilyDragonFightCallback), true);

        mSocketManager.RegisterCallback(9, 43, new SocketCallback(FamilyDragonDecColdCallback), true);

        mSocketManager.RegisterCallback(9, 44, new SocketCallback(FamilyDragonAutoAttackCallback), true);

        mSocketManager.RegisterCallback(9, 45, new SocketCallback(StopDragonAutoAttackCallback), true);

        mSocketManager.RegisterCallback(9, 46, new SocketCallback(GetDragonTopTenCallback), true);

        mSocketManager.RegisterCallback(130, 1, new SocketCallback(OnGetBossHP), true);

        mSocketManager.RegisterCallback(100, 117, new SocketCallback(OnGetBossReward), true);

        mSocketManager.RegisterCallback(100, 118, new SocketCallback(OnGetAttackColdTime), true);
     }

    private void OnGetBossHP(ASObject response, ASObject request)
    {
        NotifyAnObserver("getBossHP", response);
    }

    private void OnGetBossReward(ASObject response, ASObject request)
    {
        BossBattleNormalRewardVO value = ObjectHelper.Get<BossBattleNormalRewardVO>(response);
        NotifyAnObserver("getDragonBossFinish", value);
    }

    private void OnGetAttackColdTime(ASObject response, ASObject request)
    {
        // The cold-time message is not forwarded itself; it only re-requests boss info, so
        // observers learn the new state through "GetFamilyBossInfoResule".
        DoGetFamilyBossInfoRequest();
    }
	
	private void GetFamilyBossInfoCallback(ASObject response, ASObject request)
	{
		// On success the parsed "bossInfo" object is passed on; on failure a separate notification
		// carries null so the UI can still react.
		if(ActionResult.Check(response["actionResult"]))
		{
			DragonBossBattleVO dragonBossBattle = ObjectHelper.Get<DragonBossBattleVO>(response["bossInfo"]);

            NotifyAnObserver("GetFamilyBossInfoResule", dragonBossBattle);
        }else
        {
            NotifyAnObserver("GetFamilyBossInfoResuleFalse", null);
        }
    }
	
	public void DoGetFamilyBossInfoRequest()
	{
		mSocketManager.PushMessage(9, 39);
	}
	
	private void CallDragonCallback(ASObject response, ASObject request)
	{
		// Here the whole response is checked, whereas the boss-info handler checks its
		// "actionResult" field.
		if(ActionResult.Check(response))
		{
			NotifyAnObserver("CallDragonResule",null);

            DoGetFamilyBossInfoRequest();
        }
    }
	
	public void DoCallDragonRequest(ASObject obj)
	{
		mSocketManager.PushMessage(9, 40, obj);
	}
	
	private void FamilyInspirProcCallback(ASObject response, ASObject request)
	{
		ActionResult action = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        // On success the reply's "coldtime" and "suc_flag" are copied into a new ASObject for
        // observers; on failure a message is shown only when the action status is 0.
        if (ActionResult.Check(response["actionResult"], false))
        {
            int sucFlag = (int)response["suc_flag"];

            int coldtime = (int)response["coldtime"];

            ASObject obj = new ASObject();

            obj["coldtime"] = coldtime;

            obj["suc_flag"] = sucFlag;

            NotifyAnObserver("FamilyInspirProcResule", obj);
        }
        else
        {
            if(action.status == 0)
            {
				LabelAlert.Show(action.msg);
            }
        }
	}
	
	public void DoFamilyInspirProcRequest(ASObject obj)
	{
		mSocketManager.PushMessage(9, 41, obj);
	}

    private void BeginFamilyDragonFightCallback(ASObject response, ASObject request)
    {
        BattleFightValue value = response["data"] as BattleFightValue;
        // Only a result of 1 refreshes boss info; any other result is ignored here.
        if(value.actionResult.result == 1)
        {
			DoGetFamilyBossInfoRequest();
		}
    }

    public void DoBeginFamilyDragonFightRequest()
    {
        // Both observers are added before the battle starts. Whichever fires first, OnAttackBoss
        // or OnAttackError, removes both, so once either event arrives neither stays attached.
        mBattleModel.AddObserver("BattleStart", OnAttackBoss);

        mBattleModel.AddObserver("BattleError", OnAttackError);

        mBattleModel.StartDragonBattle();
    }

    private void OnAttackBoss(object data)
    {
        mBattleModel.RemoveObserver("BattleStart", OnAttackBoss);

        mBattleModel.RemoveObserver("BattleError", OnAttackError);
    }

    private void OnAttackError(object data)
    {
        mBattleModel.RemoveObserver("BattleStart", OnAttackBoss);

        mBattleModel.RemoveObserver("BattleError", OnAttackError);
    }

    private void FamilyDragonDecColdCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response))
        {
            NotifyAnObserver("FamilyDragonDecColdResule", null);
        }
    }

    public void DoFamilyDragonDecColdRequest()
    {
        mSocketManager.PushMessage(9, 43);
    }

    private void FamilyDragonAutoAttackCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response))
        {
            NotifyAnObserver("FamilyDragonAutoAttackResult", null);
        }
    }

    public void DoFamilyDragonAutoAttackRequest()
    {
        mSocketManager.PushMessage(9, 44);
    }

    private void StopDragonAutoAttackCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response))
        {
            NotifyAnObserver("StopDragonAutoAttackResult", null);
        }
    }

    public void DoStopDragonAutoAttackRequest()
    {
        mSocketManager.PushMessage(9, 45);
    }

    private void GetDragonTopTenCallback(ASObject response, ASObject request)
    {
		if(ActionResult.Check(response["actionResult"]))
		{
            List<BossBattleTopListVO> value = ObjectHelper.Get<List<BossBattleTopListVO>>(response["listvo"]);
            // Ranks come from list order, 1 for the first entry, so the server's ordering decides
            // placement.
            for (int i = 0; i < value.Count; i++)
            {
                value[i].rank = i + 1;
            }
            NotifyAnObserver("GetDragonTopTenResule", value);
        }
    }

    public void DoGetDragonTopTenRequest()
    {
        mSocketManager.PushMessage(9, 46);
    }
}
