/*
 * Holds the client-side state of the Demon Seal Tower and syncs it with the server. The state
 * covers the current and highest floor, resets, challenge count, sweep status and timer, VIP reset
 * pricing, the rank list and per-floor special rewards read from XmlTower config. Public Do*
 * methods send requests under module 8, and the constructor registers a callback for each reply
 * under the same pair of ids. Each callback updates the shared data and notifies observers with a
 * string event name. Server pushes on channel 100/103 report sweep progress. ChallengeTowerSuccess
 * and ChallengeTowerFailed change floor and challenge count locally, with no server round trip.
 */
using System.Collections.Generic;
using UnityEngine;
using WP;
using bbproto;

public class LockDemonTowerModel : Model
{
    /// <summary>
    /// Seconds put into left_time when a sweep starts; later sweep pushes overwrite it with the
    /// server's etime.
    /// </summary>
    private const int wipeTime = 30;

    private SocketManager mSocketManager;

    public LockDemonTowerData mLockDemonTowerData;

    /// <summary>
    /// Keyed by tower_floor; only config rows with special &gt; 0 get an entry.
    /// </summary>
    private Dictionary<int, TowerSpecialRewardData> mSpecialRewards; 

    public VipPreBuyData mTowerPreBuyData; 

    /// <summary>
    /// StopWipeCallback compares this with the floor sent in the stop request and resets it to 0
    /// when that floor is higher.
    /// </summary>
    public int curMopUp;

    public TowerOrderVO mSelfRankInfo; 

    /// <summary>
    /// Replaced as a whole by each successful rank reply, never appended to.
    /// </summary>
    public ListCollection mTowerRankListInfo;

    public LockDemonTowerModel()
    {
        mSocketManager = SocketManager.GetInstance();
        // Each pair (8, n) must match the PushMessage(8, n) sent by the matching Do* method, so
        // changing an id means changing both sides.
        mSocketManager.RegisterCallback(8, 1, GetTowerListCallback);
        mSocketManager.RegisterCallback(8, 2, ResetTowerCallback);
        mSocketManager.RegisterCallback(8, 4, WipeOutTowerCallback);
        mSocketManager.RegisterCallback(8, 5, RankListCallback);
        mSocketManager.RegisterCallback(8, 6, BuyChallengeCallback);
        mSocketManager.RegisterCallback(8, 7, StopWipeCallback);
        mSocketManager.RegisterCallback(8, 8, PreBuyTowerCallback);
        mSocketManager.RegisterCallback(8, 9, BuyTowerResetCallback);

        //Register server-side channel
        mSocketManager.RegisterCallback(100, 103, WipeOutTowerPushCallback);

        mLockDemonTowerData = new LockDemonTowerData();

        mSpecialRewards = new Dictionary<int, TowerSpecialRewardData>();

        // Special rewards are built once, at construction; Add throws if two special rows share a
        // tower_floor.
        List<XmlTower> towerList = XmlModel.GetAll<XmlTower>();
        foreach (XmlTower towerData in towerList)
        {
            if (towerData.special > 0)
            {
                TowerSpecialRewardData specialRewardData = new TowerSpecialRewardData();
                specialRewardData.floor = towerData.tower_floor;
                // A malformed special_rewards string throws here and aborts construction of the
                // model.
                specialRewardData.itemValues = GetSpecialRewardItemValue(towerData.special_rewards);

                mSpecialRewards.Add(towerData.tower_floor,specialRewardData);
            }
        }

        mTowerPreBuyData = new VipPreBuyData();

        mTowerRankListInfo = new ListCollection();
    }

    #region Get demon seal tower data
    private void GetTowerListCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        // A result of 1 means success; any other value only logs and leaves the data unchanged.
        if (actionResult.result == 1)
        {
            Logger.Log("Interface data of the current Demon Seal Tower converted.！");

            // Each cast throws if the field is missing or is not a boxed int.
            mLockDemonTowerData.cur = (int)response["cur"];
            mLockDemonTowerData.max = (int)response["max"];
            mLockDemonTowerData.reset_num = (int)response["reset_num"];
            mLockDemonTowerData.num = (int)response["num"];
            mLockDemonTowerData.gold = (int)response["gold"];
            mLockDemonTowerData.status = (int)response["status"];
            mLockDemonTowerData.left_time = (int)response["left_time"];

            // Observers are notified before the pre-buy request is sent, so the view first renders
            // without the reset price.
            NotifyAnObserver("GetTowerList", null);

            //If no reset times remain, update the data for the reset price
            if (mLockDemonTowerData.reset_num <= 0)
            {
                // The reply arrives in PreBuyTowerCallback, which fills mTowerPreBuyData and fires
                // GetTowerPreBuy.
                DoPreBuyTower();
            }
        }
        else
        {
            Logger.Log("Interface data of the current Demon Seal Tower returning error！");
        }
    }
    #endregion

    #region Reset Demon Seal tower
    private void ResetTowerCallback(ASObject response, ASObject request)
    {
        // This callback reads ActionResult from the whole response, while the others read it from
        // response["actionResult"].
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response);
        if (actionResult.result == 1)
        {
            Logger.Log("Resetting player’s Demon Seal Tower floor data converted.！");

            // The reset is applied locally: the floor goes back to 1, one reset is spent (never
            // below 0) and the challenge count is set to 2.
            mLockDemonTowerData.cur = 1;
            if (mLockDemonTowerData.reset_num > 0)
            {
                mLockDemonTowerData.reset_num--;
            }

            mLockDemonTowerData.num = 2;

            NotifyAnObserver("ResetTowerSuccess", null);
        }
        else
        {
            Alert.Show(actionResult.msg);
        }
    }
    #endregion

    #region Fight Demon Seal tower
    private void ChallengeTowerCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (actionResult.result == 1)
        {
            Logger.Log("Demon Seal Tower challenge data converted.！");
        }
        else
        {
            Logger.Log("Demon Seal Tower challenge data returning error.！");
        }
    }
    #endregion

    #region Demon Seal Tower sweep
    private void WipeOutTowerCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (actionResult.result == 1)
        {
            // A status of 1 marks a sweep in progress; the timer starts at wipeTime until a push
            // replaces it.
            mLockDemonTowerData.status = 1;
            mLockDemonTowerData.left_time = wipeTime;

            NotifyAnObserver("GetTowerList", null);

            Logger.Log("Demon Seal Tower sweep data converted.！");
        }
        else
        {
            Alert.Show(actionResult.msg);
        }
    }
    #endregion

    #region Get rank list
    private void RankListCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (actionResult.result == 1)
        {
            mSelfRankInfo = ObjectHelper.Get<TowerOrderVO>(response["selfinfo"]);

            // The cast throws if orderlist is missing, and the foreach throws if any entry is not
            // an ASObject.
            object[] orderlist = (object[]) response["orderlist"];
            ListCollection list = new ListCollection();

            foreach (ASObject asObj in orderlist)
            {
                TowerOrderVO towerOrderVO = ObjectHelper.Get<TowerOrderVO>(asObj);
                // Every entry is tagged with type 2, and the same value is sent as the
                // notification payload.
                towerOrderVO.type = 2;

                list.Add(towerOrderVO);
            }
            mTowerRankListInfo = list;

            NotifyAnObserver("TowerRankListResult", 2);
        }
        else
        {
            Alert.Show(actionResult.msg);
        }
    }
    #endregion

    #region Challenge chance purchase
    private void BuyChallengeCallback(ASObject response, ASObject request)
    {
        // If Check fails, nothing is updated and no notification fires.
        bool res = ActionResult.Check(response);

        if (res)
        {
            // A purchase adds one only when no challenges are left, so it never raises num above
            // 1; otherwise an alert shows, but observers are still notified.
            if (mLockDemonTowerData.num <= 0)
            {
                mLockDemonTowerData.num++;
            }
            else
            {
                Alert.Show("Purchase challenge times error.！");
            }

            NotifyAnObserver("GetTowerList", null);

            Logger.Log("Challenge times purchase data converted.！");
        }
    }
    #endregion

    #region Stop sweep
    void StopWipeCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (actionResult.result == 1)
        {
            // The floor is read from the original request, the cur set by DoStopWipeTower, not
            // from the response.
            int curFloor = (int)request["cur"];

            mLockDemonTowerData.status = 0;
            mLockDemonTowerData.left_time = 0;

            NotifyAnObserver("GetTowerList", null);

            // Example: curMopUp is 3 and the stop was sent with cur 5, so curMopUp drops to 0 and
            // the rewards-center message shows.
            if (curFloor > curMopUp)
            {
                curMopUp = 0;
                LabelAlert.Show( "Rewards will be sent to the rewards center，Please go and receive.！");
            }
           
            
            Logger.Log("Sweep pause data converted.！");
        }
        else
        {
            Logger.Log("Sweep pause data returning error.！");
        }
        
    }
    #endregion

    #region VIP purchase counter
    private void PreBuyTowerCallback(ASObject response,ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (actionResult.result == 1)
        {
            // Both branches fill the same fields, so even a failed reply must carry gold, has_buy,
            // vip_lv and max_buy or the casts throw.
            mTowerPreBuyData.type = 5;
            mTowerPreBuyData.gold = (int)response["gold"];
            mTowerPreBuyData.has_buy = (int)response["has_buy"];
            mTowerPreBuyData.vip_lv =  (int)response["vip_lv"];
            mTowerPreBuyData.max_buy = (int)response["max_buy"];

            NotifyAnObserver("GetTowerPreBuy", null);
            Logger.Log("Demon Seal TowerVIPData converted.！");
        }
        else
        {
            // Differs from the success branch only by logging the server message instead of the
            // success text.
            mTowerPreBuyData.type = 5;
            mTowerPreBuyData.gold = (int)response["gold"];
            mTowerPreBuyData.has_buy = (int)response["has_buy"];
            mTowerPreBuyData.vip_lv =  (int)response["vip_lv"];
            mTowerPreBuyData.max_buy = (int)response["max_buy"];
            NotifyAnObserver("GetTowerPreBuy", null);
            Logger.Log(actionResult.msg);
        }
    }
    #endregion

    #region Ingots reset times buy
    private void BuyTowerResetCallback(ASObject response, ASObject request)
    {
        bool res = ActionResult.Check(response);
        if (res)
        {           
            // A reset is granted only when none remain, and a reset request is sent at once.
            // Example: reset_num 0 becomes 1 here, and the reset reply brings it back to 0 with
            // cur set to 1.
            if (mLockDemonTowerData.reset_num<=0)
            {
                mLockDemonTowerData.reset_num++;
                DoResetTower();
            }
            else
            {
                Alert.Show("LockDemonTowerModel code:199 Error！");
            }
            // This fires before the reset reply arrives, so observers first see the raised
            // reset_num with the old floor.
            NotifyAnObserver("GetTowerList", null);

            LabelAlert.Show("Bought successfully.！");

            Logger.Log("Demon Seal Tower ingots reset data converted.！");
        }
    }
    #endregion

    #region Channel server data push

    #region Server push for Demon Seal Tower and reward config information
    private void WipeOutTowerPushCallback(ASObject response, ASObject request)
    {
        // The push overwrites floor, timer and status with no result check.
        mLockDemonTowerData.cur = (int)response["cur"];
        mLockDemonTowerData.left_time = (int) response["etime"];
        mLockDemonTowerData.status = (int) response["status"];

        // A status of 0 or less means the sweep has finished, so the floor moves one past the
        // server's value; a push with cur 7 and status 0 leaves cur at 8.
        if (mLockDemonTowerData.status <= 0)
        {
            mLockDemonTowerData.cur++;

            BattleModel battleModel = ModelManager.GetModel<BattleModel>();

            // The completion toast is not shown while a battle is running.
            if (! battleModel.IsBattle)
            {
                LabelAlert.Show("Demon Seal Tower sweep completed.");
            }
        }
        
        NotifyAnObserver("WipeOutTowerSuccess",null);
    }
    #endregion
    #endregion

    #region Custom API

    #region Get demon seal tower floor data
    /** Get demon seal tower data*/
    public void DoGetTowerList()
    {
        mSocketManager.PushMessage(8, 1);
    }
    #endregion

    #region Reset Demon Seal tower
    public void DoResetTower()
    {
        mSocketManager.PushMessage(8, 2);
    }
    #endregion

    #region Demon Seal Tower sweep
    /// <summary>
    /// A floor of 0 or less is dropped without sending a request; DoBuyChallengeTower and
    /// DoStopWipeTower use the same guard.
    /// </summary>
    public void DoWipeOutTower(int curFloor)
    {
        if (curFloor > 0)
        {
            ASObject request = new ASObject();
            request["cur"]= curFloor;

            mSocketManager.PushMessage(8, 4,request);
        }
    }

    public void DoRankList()
    {
        mSocketManager.PushMessage(8, 5);
    }
    
    #endregion

    #region Challenge chance purchase
    public void DoBuyChallengeTower(int curFloor)
    {
        if (curFloor > 0)
        {
            ASObject request = new ASObject();
            request["cur"] = curFloor;
            mSocketManager.PushMessage(8, 6, request);
        }
    }
    #endregion

    #region Stop sweep
    public void DoStopWipeTower(int curFloor)
    {
        if (curFloor > 0)
        {
            ASObject request = new ASObject();
            request["cur"] = curFloor;
            mSocketManager.PushMessage(8, 7, request);
        }
    }
    #endregion

    #region Pre buy
    public void DoPreBuyTower()
    {
        mSocketManager.PushMessage(8,8);
    }
    #endregion

    #region Buy reset times
    public void DoBuyTowerReset()
    {
       mSocketManager.PushMessage(8,9);
    }
    #endregion

    #region Fight success
    /** Challenge success*/
    /**type 0：normal 1：sweep*/
    public void ChallengeTowerSuccess(int type)
    {
        // A sweep win (type > 0) only advances cur. A normal win also raises max to cur once cur
        // reaches it: cur 5 and max 5 become cur 6 and max 6.
        if (type>0)
        {
            mLockDemonTowerData.cur++;
        }
        else
        {
            mLockDemonTowerData.cur++;

            if (mLockDemonTowerData.cur >= mLockDemonTowerData.max)
            {
                mLockDemonTowerData.max = mLockDemonTowerData.cur;
            }
            
        }

        NotifyAnObserver("FightTowerSuccess", null);
    }
    #endregion

    #region Fight failed
    /**Challenge failed*/
    public void ChallengeTowerFailed()
    {
        // The challenge count does not go below 0.
        if (mLockDemonTowerData.num > 0)
        {
            mLockDemonTowerData.num--;
        }

        NotifyAnObserver("GetTowerList", null);
    }
    #endregion

    #region Get special reward item config value 
    /// <summary>
    /// Entries are split on '|' and fields on ','; "1,2,1|1,3,2" gives two items, {type 1, id 2,
    /// count 1} and {type 1, id 3, count 2}. An entry with fewer than three fields throws, a
    /// non-numeric field throws, and extra fields are ignored.
    /// </summary>
    public ItemValue[] GetSpecialRewardItemValue(string rewardStr)
    {
        //String  = rewards=1,1,1|1,2,1|1,3,2|1,4,3

        string[] rewardStrArr = rewardStr.Split(new char[]{'|'});
        int length = rewardStrArr.Length;
        ItemValue[] reward = new ItemValue[length];

        for (int i = 0; i < length; i++)
        {
            string[] item = rewardStrArr[i].Split(new char[]{','});
            ItemValue itemValue = new ItemValue();
            itemValue.type = int.Parse(item[0]);
            itemValue.id = int.Parse(item[1]);
            itemValue.count = int.Parse(item[2]);
            reward[i] = itemValue;
        }

        return reward;
    }
    #endregion

    #region Get current floor special reward 
    public ItemValue[] GetCurFloorSpecialRewardByFloor(int floor)
    {
        // A floor of 0 or less shows an alert and returns null; a positive floor with no special
        // reward throws KeyNotFoundException.
        if (floor <= 0)
        {
            Alert.Show("Data error");
            return null;
        }
        return mSpecialRewards[floor].itemValues;
    }

    public ListCollection  GetAllSpecialReward()
    {
        // A new collection is built on every call, in the dictionary's enumeration order.
        ListCollection res = new ListCollection();

        foreach (KeyValuePair<int, TowerSpecialRewardData> keyValuePair in mSpecialRewards)
        {
            res.Add(keyValuePair.Value);
        }

        return res;
    }
    #endregion

    #region Check if it is the first time fighting the current floor
    /** Current floor is the first time fighting，true：yes，false no*/
    public bool IsFirstFightTheFloor(int floor)
    {
        // True only above the highest floor reached: with max 5, floor 6 gives true and floor 5
        // gives false.
        if (mLockDemonTowerData != null)
        {
            return (floor > mLockDemonTowerData.max);
        }
        
        return false;
    }
    #endregion
    #endregion
}
