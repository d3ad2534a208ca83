/*
 * Keeps the client-side state for normal, elite and event dungeons. The Do* methods push requests
 * for module 4 through the shared SocketManager, and the constructor registers one private
 * callback per command that reads the reply (and the request it answers), fills the public fields
 * and signals views through NotifyAnObserver with string keys. Challenge replies hand a hero list
 * to BattleModel and subscribe a finish handler, which unsubscribes itself and then adjusts local
 * counts, stars, boxes and unlocks so the views refresh without another list request. Several
 * fields form an order of calls: EnterDungeonMap must set mCurDungeonVO before the normal-dungeon
 * requests and updates that read it. ChallengeNpcCallback stores the node and difficulty that
 * UpdateFightSuccess later uses. A countdown on mDungeonSweepNPCTime is driven by UpdateManager.
 */
using System.Collections.Generic;

// Dungeon protocol (module 4, MessageType.FUBEN_MODEL; commands FubenMsgType), each reply with actionResult:
//   4,1  normal list     request none                         reply {listvo [{dungeon_id, is_open, cur_star, all_stars, change [box state],
//                                                                    npc_info [{npc_id, is_beat, degree, fight, show}]}], ctime, clean_time}
//   4,2  normal fight    (the fight of a node)                reply {data {luckyinfo [{bid, id, num}]}}
//   4,3  sweep           request {dungeon_id, npc_id, type_army} reply {rewardinfo [{rewardinfo, spoils, luckyinfo: [{bid, id, num}]}]}
//   4,4  elite list      request none                         reply {proc [used, max], listvo [{elite_id, is_open}]}
//   4,5  elite fight     (the fight of an elite dungeon)      reply none read
//   4,6  star ranking    request none                         reply {selfinfo, listvo [{order, cuser_id, name, level, hero_id, battle_num, star, max_fuben_id}]}
//   4,7  challenge node  request {dungeon_id, npc_id, type_army} reply {herolist}: then BattleModel.StartBattle
//   4,8  challenge elite request {elite_id}                   reply {herolist}: then BattleModel.StartBattle
//   4,9  star box        request {dungeon_id, cstar}          reply {rewardvo [{bid, id, num}]}
//   4,10 event list      request none                         reply {listvo [{dungeon_id, proc}]}
//   4,11 challenge event request {dungeon_id}                 reply {herolist}: then BattleModel.StartBattle
//   4,12 pre-buy         request {ftype: 1 elite, 2/3/4 events 250001/250002/250003} reply {gold, has_buy, vip_lv, max_buy}
//   4,13 buy attempt     request {ftype}                      reply {actionResult}
//   4,14 clear sweep CD  request none                         reply {actionResult}
//   4,15 sweep CD        request none                         reply {ctime, clean_time}
//   4,16 star exchange   request none                         reply {has, pnum, star_id}
//   4,17 exchange hero   request {star, is_gold}              reply {has, pnum, star_id}
//   4,18 node attempts   request none                         reply {num, gold, proc_count}
//   4,19 buy node tries  request {dungeon_id, npc_id}         reply {actionResult}

/// <summary>
/// 副本数据模块
/// </summary>
public class DungeonModel : Model
{
    /// <summary>
    /// Singleton taken once in the constructor; every registration and outgoing request in this
    /// class goes through it.
    /// </summary>
    private SocketManager mSocketManager;

    public int mCurDungeonType;    // 当前副本类型
    public ListCollection mGeneralDungeonList;     // 普通副本列表数据
    /// <summary>
    /// Seconds-style countdown copied from the server's ctime; StarMopUpTimerHandler lowers it by
    /// one per tick, and clearing, sweeping or StopMopUpTimer set it to 0.
    /// </summary>
    public int mDungeonSweepNPCTime; // 副本扫荡剩余时间
    /// <summary>
    /// Server's clean_time value; CleanQuickProcCallback also raises it by one locally so the view
    /// does not have to query again.
    /// </summary>
    public int mDungeonSweepNPCCleanCount; // 副本扫荡清除个数
    /// <summary>
    /// Filled only by OpenDungeonBoxReward, which parses a box reward string into item entries.
    /// </summary>
    public ItemValue[] mGeneralDungeonBoxReward; // 副本宝箱奖励数据
    /// <summary>
    /// Matches mGeneralDungeonList.Count after a list reply and is raised by one when
    /// UpdateFightSuccess appends a newly revealed dungeon.
    /// </summary>
    public int mGeneralCount;     // 每日挑战的普通副本数
    /// <summary>
    /// Set only by EnterDungeonMap. DoQuickBattle, DoChallengeNpc, DoGetStarReward,
    /// UpdateFightSuccess, UpdateMopUpSuccess and UpdateBoxRewardData dereference it, so a dungeon
    /// must be entered before any of them runs.
    /// </summary>
    public FubenDungeonListVO mCurDungeonVO; // 当前普通副本数据
    /// <summary>
    /// Rebuilt from scratch on each successful sweep reply; it holds the summed silver, soul and
    /// exp totals, the merged item list and the difficulty taken from the request.
    /// </summary>
    public FubenMopUpRewardData mMopUpReward; // 副本快扫的奖励数据

    public ListCollection mEliteDungeonList;     // 精英副本列表数据
    public FubenEliteListVO mCurDungeonEliteVO; // 当前精英副本数据
    /// <summary>
    /// Two entries taken from the reply's proc array: index 0 is compared and raised as the used
    /// count, and index 1 is compared and raised as the limit. It stays null until the first elite
    /// list reply, which is why the buy and elite-success paths test it for null.
    /// </summary>
    public int[] mEliteCount;    // 精英副本当前次数和每天可挑战总次数
    public int mDungeonEliteCount; // 精英副本个数

    /// <summary>
    /// Sum of cur_star over the normal list, as computed by GetCurStarCount, and raised by one for
    /// each new star earned in UpdateFightSuccess.
    /// </summary>
    public int mCurDungeonAllStar; // 当前副本所有关卡的星星数
    public ListCollection mActivityDungeonList; // 活动副本列表数据
    /// <summary>
    /// Written when an event challenge is accepted and read by OnActivityBattleFinish to find which
    /// event entry loses an attempt.
    /// </summary>
    public int mCurDungeonActivityId; // 当前副本id

    /// <summary>
    /// Captured from the request in ChallengeNpcCallback so that UpdateFightSuccess knows which
    /// node the finished battle was for.
    /// </summary>
    private int mCurFightNpcId;    // 当前战斗npc的Id

    /// <summary>
    /// Difficulty that was requested for the current battle; UpdateFightSuccess awards a star only
    /// when it is higher than the node's stored degree.
    /// </summary>
    private int mCurDegree; // 当前战斗的等级 1 2 3

    /// <summary>
    /// Loaded once from the XmlActivityCoins table in the constructor; nothing in this class
    /// refreshes it.
    /// </summary>
    public ListCollection mDungeonCoinsList;    // 活动副本的积分数据
    /// <summary>
    /// Created in the constructor and overwritten field by field by PreBuyFubenCallback, so views
    /// can read it after the GetFubenPreBuy notification.
    /// </summary>
    public VipPreBuyData mFubenPreBuyData;     // 副本预购买数据
    /// <summary>
    /// Not assigned in this class: a caller sets it before DoBuyFuben with an event ftype.
    /// BuyFubenCallback uses it to find the event entry and then resets it to 0. If it is still 0
    /// when that reply arrives, an error alert is shown.
    /// </summary>
    public int mCurBuyActivityDungeonId;    // 当前购买副本的Id

    // 场景传值
    public int OpenID;
    public int NodeId; // 关卡ID
    public int EliteOpenID;
    public int TabType; // 副本TAB标签状态

    /// <summary>
    /// Holds the latest star-exchange state; starGetRewardStateAndId is also the key that
    /// AllRewardChangeCallback looks up in the XmlCollectStar table.
    /// </summary>
    public ChangeHeroStarVO mCollectStarData; // 兑换英雄星标数据
    // 副本战力榜数据
    public FubenOrderListVO mSelfRankInfo;
    /// <summary>
    /// Top-ranking rows from the last rank reply; each row has type set to 1, while the player's
    /// own row is kept in mSelfRankInfo.
    /// </summary>
    public ListCollection mDungeonRankListInfo;

    /// <summary>
    /// Extra lucky drops from the last fight or sweep. ChallengeNpcCallback sets it to null when a
    /// normal challenge begins, so a non-null value after a win means a 4,2 reply supplied drops
    /// for that battle.
    /// </summary>
    public ItemValue[] mExtraReward;

	public DungeonModel()
    {
        // Each registration pairs a command with its callback; callbacks receive both the reply
        // and the request they answer, which is how they recover ids such as npc_id or ftype that
        // the reply does not repeat.
        mSocketManager = SocketManager.GetInstance();

        // 注册副本消息回调
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_QUERY_FUBEN_DATA,
                                        GeneralDungeonCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_PROC_OF_FUBEN,
                                        DungeonFightNPCCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_SWEEP,
                                        SweepNPCCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_FUBEN_ELITES_DATA,
                                        EliteCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_PROC_OF_FUBEN_ELITE,
                                        FightEliteNPCCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_GET_TOP_FIVE,
                                        RankListCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_ENTER_FUBEN_BATTLE,
                                        ChallengeNpcCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_ENTER_FUBEN_BATTLE_ELITE,
                                        ChallengeEliteNpcCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_CHAPTER_REWARD_STAR,
                                        GetStarRewardCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_GET_ACTIVITY_FUBEN,
                                        GetActivityDungeonCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_ENTER_ACTIVITY_FUBEN,
                                        ChallengeActivityNpcCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_PRE_BUY_FUBEN,
                                        PreBuyFubenCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_BUY_FUBEN,
                                        BuyFubenCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_SWEEP_CLEAN_TIME,
                                        CleanQuickProcCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_GET_FUBEN_PROC,
                                        GetDungeonSweepDataCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_EXCHANGE_STAR,
                                        AllStarChangeCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_EXHANGE_HERO_START,
                                        AllRewardChangeCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_GET_ELITE_HARD_BATTLE_NUM,
                                        GetChallengeProcCallback);
        mSocketManager.RegisterCallback((int)MessageType.FUBEN_MODEL,
                                        (int)FubenMsgType.REQ_ADD_NORMAL_ELITE_TIMES,
                                        ResetChallengeProcCallback);

        // Lists start empty rather than null so that lookups and loops over them before the first
        // reply simply find nothing.
        mGeneralDungeonList = new ListCollection();
        mEliteDungeonList = new ListCollection();
        mActivityDungeonList = new ListCollection();

        mFubenPreBuyData = new VipPreBuyData();

        // 读取不同活动副本的积分数据
        mDungeonCoinsList = new ListCollection();
        // Copies every row of the XmlActivityCoins config table into the collection views bind to.
        List<XmlActivityCoins> xmlActivityCoinsss = XmlModel.GetAll<XmlActivityCoins>();
        for (int i = 0; i < xmlActivityCoinsss.Count; i++)
        {
            mDungeonCoinsList.Add(xmlActivityCoinsss[i]);
        }

        mDungeonRankListInfo = new ListCollection();
        mCollectStarData = new ChangeHeroStarVO();
    }

    /// <summary>
    /// 普通副本列表数据的回调
    /// </summary>
    /// <param name="response"></param>
    private void GeneralDungeonCallback(ASObject response, ASObject request)
    {
        // Only result 1 is treated as success; any other value just logs and leaves the previous
        // list in place.
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

		if (result.result == 1) 
		{
            // 数据转换
            object[] obj = (object[])response["listvo"];

			// A new collection is built and then swapped in, so observers never see a half-filled
			// mGeneralDungeonList.
			ListCollection generalDataCollection = new ListCollection();
			foreach (ASObject vo in obj) 
			{
				FubenDungeonListVO blockVO = ObjectHelper.Get<FubenDungeonListVO>(vo);
                // A box state of 1 in change marks the dungeon with a red point and stops the
                // scan. For example, change [2,1,0] gives isRedPoint 1 and [2,0,0] gives 0. If
                // change is empty the loop does not run and isRedPoint keeps its default.
                foreach (int changeData in blockVO.change)
                {
                    if (changeData == 1)
                    {
                        blockVO.isRedPoint = 1;
                        break;
                    }
                    else
                    {
                        blockVO.isRedPoint = 0;
                    }
                }
				generalDataCollection.Add(blockVO);
			}
			mGeneralDungeonList = generalDataCollection;
			// The list is stored in the reverse of the reply order; UpdateFightSuccess relies on
			// this when it adds a new dungeon to the front.
			mGeneralDungeonList.Reverse ();

			mGeneralCount = mGeneralDungeonList.Count;
			// The countdown is restarted from the server's remaining sweep time on every list
			// reply.
			mDungeonSweepNPCTime = (int)response["ctime"];
            StarMopUpTimer();
			mDungeonSweepNPCCleanCount = (int)response["clean_time"];  
			mCurDungeonAllStar = GetCurStarCount ();
			// When the total reaches 13 stars or more, the star-exchange state is requested as
			// well, and its reply arrives through AllStarChangeCallback.
			if (mCurDungeonAllStar >= 13) 
			{
				DoDungeonCollectStar ();
			}
            
			// Passes true to GeneralDungeonResult, the same argument UpdateFightSuccess uses when
			// it changes the list locally.
			NotifyAnObserver("GeneralDungeonResult", true);
			Logger.Log("Data conversion completed for normal dungeon！");
		} else 
		{
			Logger.Log("Normal dungeon data returning error.！");
		}
	}

    private void DungeonFightNPCCallback(ASObject response, ASObject request)
    {
        // The server payload is used without an actionResult check; a null data value would throw
        // here. mExtraReward is only replaced when luckyinfo is present; it is cleared when a
        // challenge starts.
        BattleFightValue fightValue = response["data"] as BattleFightValue;
        // The lucky-drop entries are converted from ResourceValue into ItemValue by copying bid,
        // id and num into type, id and count.
        if(fightValue.luckyinfo!=null)
        {
            ResourceValue[] resourceValue = fightValue.luckyinfo;
            int length = resourceValue.Length;
            ItemValue[] rewardItem = new ItemValue[length];
            for(int i=0;i<length;i++)
            {
                ItemValue luckyInfo = new ItemValue();
                luckyInfo.type = resourceValue[i].bid;
                luckyInfo.id = resourceValue[i].id;
                luckyInfo.count = resourceValue[i].num;
                rewardItem[i] = luckyInfo;
            }
            mExtraReward = rewardItem;
        }
    }
    /// <summary>
    /// 挑战快扫返回
    /// </summary>
    /// <param name="response"></param>
    private void SweepNPCCallback(ASObject response, ASObject request)
    {
		// Replies that fail the actionResult check leave mMopUpReward, mExtraReward and the node
		// counts unchanged, and no observer is notified.
		if (ActionResult.Check (response["actionResult"])) 
		{
			object[] obj = (object[])response["rewardinfo"];
			int length = obj.Length;

		    // Totals and lists are rebuilt for this reply only; drops from earlier sweeps are not
		    // carried over.
		    mMopUpReward = new FubenMopUpRewardData();
            ListCollection itemList = new ListCollection();
            List<ItemValue> luckyItemList = new List<ItemValue>();

		    for (int i = 0; i < length; i++) 
		    {
                RewardInfoVO reward = ObjectHelper.Get<RewardInfoVO>(obj[i]);

                // 银币、将魂和经验
                for (int j = 0; j < reward.rewardinfo.Length; j++)
                {
                     // Only entries with bid 9 count toward the totals, and only the three listed
                     // ids are summed; every other rewardinfo entry is ignored. For example, two
                     // rounds with id 99901 worth 100 and 150 give silverNum 250.
                     if (reward.rewardinfo [j].bid == 9)
                     {
                         if (reward.rewardinfo [j].id == 99901)
                         {
                             mMopUpReward.silverNum = mMopUpReward.silverNum + reward.rewardinfo [j].num; 
                         } 
                         else if (reward.rewardinfo [j].id == 99903) 
                         {
                             mMopUpReward.soulNum = mMopUpReward.soulNum + reward.rewardinfo [j].num; 
                         } 
                         else if (reward.rewardinfo [j].id == 99911)
                         {
                             mMopUpReward.expNum = mMopUpReward.expNum + reward.rewardinfo [j].num; 
                         }
                     }
                }

                // 物品
                for (int k = 0; k < reward.spoils.Length; k++) 
                {
                    // Spoils are merged across all sweep rounds. A spoil whose bid and id match an
                    // existing entry adds to that entry's count when its type stacks; otherwise it
                    // gets its own entry. A spoil with no match is appended once the scan reaches
                    // the last entry.
                    if (itemList.Count > 0) 
                    {
                        for (int n = 0; n < itemList.Count; n++)
                        {
                            ItemValue itemData = (ItemValue)itemList[n];
                            if (reward.spoils [k].bid == 1 && reward.spoils [k].id <= 0) 
                            {
                                Logger.Log("No." + k + " battles have no rewards.！");
                                continue;
                            }

                            if (itemData.type == reward.spoils [k].bid && itemData.id == reward.spoils [k].id) 
                            {
                                // Whether a type stacks comes from the bag configuration through
                                // isStacking. Non-stacking items such as equipment stay as
                                // separate entries even when bid and id repeat.
                                if (isStacking (itemData.type)) 
                                {
                                    itemData.count = itemData.count + reward.spoils [k].num;
                                    itemList.UpdateItem (itemData);
                                } 
                                else 
                                {
                                    ItemValue value = GetRewardObject (reward.spoils [k]);
                                    itemList.Add (value);
                                }
                                break;
                            } else if ((n + 1) == itemList.Count) 
                            {
                                ItemValue value = GetRewardObject (reward.spoils [k]);
                                itemList.Add (value);
                                break;
                            }
                        }
                    } 
                    else 
                    {
                        ItemValue value = GetRewardObject (reward.spoils [k]);
                        itemList.Add (value);
                    }
                }

                // 物品奖励
                for (int m = 0; m < reward.luckyinfo.Length; m++)
                {
                    // Lucky drops follow the same merge rule as spoils. Because ItemValue entries
                    // may be value types, the merged value is written back into luckyItemList[n].
                    if (luckyItemList.Count > 0)
                    {
                        for (int n = 0; n < luckyItemList.Count; n++)
                        {
                            ItemValue itemData = luckyItemList [n];
                            if (itemData.type == reward.luckyinfo [m].bid && itemData.id == reward.luckyinfo [m].id) 
                            {
                                if (isStacking (itemData.type))
                                {
                                    itemData.count = itemData.count + reward.luckyinfo [m].num;
                                    luckyItemList [n] = itemData;
                                } 
                                else 
                                {
                                    ItemValue value = GetRewardObject (reward.luckyinfo [m]);
                                    luckyItemList.Add (value);
                                }
                                break;
                            } 
                            else if ((n + 1) == luckyItemList.Count)
                            {
                                ItemValue value = GetRewardObject (reward.luckyinfo [m]);
                                luckyItemList.Add (value);
                                break;
                            }
                        }
                    } 
                    else 
                    {
                        ItemValue value = GetRewardObject (reward.luckyinfo [m]);
                        luckyItemList.Add (value);
                    }
                }
            }

            mMopUpReward.itemList = itemList;
            // Fresh ItemValue copies are written into an array, so mExtraReward does not share
            // entries with the working list.
            ItemValue[] luckyItem = new ItemValue[luckyItemList.Count];
            for(int n=0;n<luckyItemList.Count;n++)
            {
                ItemValue item = new ItemValue();
                item.type = luckyItemList[n].type;
                item.id = luckyItemList[n].id;
                item.count = luckyItemList[n].count;
                luckyItem[n] = item;
            }
            mExtraReward = luckyItem;
			// The reply does not echo the node or difficulty, so both are taken from the request
			// that DoQuickBattle built.
			int npcId = (int)request["npc_id"];
            mMopUpReward.difficulty = (int)request["type_army"];

			// Local attempt counts are advanced before observers are told, so the view that shows
			// the rewards also sees the updated node.
			UpdateMopUpSuccess (npcId, mMopUpReward.difficulty);
		  
		    // Observers get the value 3 with QuickBattleRewardResult; the reward data itself is
		    // read from mMopUpReward.
		    NotifyAnObserver("QuickBattleRewardResult", 3);
        }
    }

    /// <summary>
    /// Converts a server reward entry into an ItemValue by copying bid into type, id into id and
    /// num into count.
    /// </summary>
    private ItemValue GetRewardObject(FubenRewardVO spoil)
    {
        ItemValue object1 = new ItemValue();
        object1.type = spoil.bid;
        object1.id = spoil.id;
        object1.count = spoil.num;
        return object1;
    }

    // 是否叠加显示
    private bool isStacking(int type)
    {
        // Looks up the bag config entry keyed by the reward type and reports true only when its
        // stacking field equals 1.
        return XmlModel.Get<XmlBagBaseCell>(type).stacking == 1 ? true : false;
    }

    /// <summary>
    /// 精英副本列表数据初始化返回
    /// </summary>
    /// <param name="response"></param>
    private void EliteCallback(ASObject response, ASObject request)
    {
        // On success the elite list is rebuilt in the same way as the normal list; on failure the
        // server message is shown and the old data stays.
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (result.result == 1)
        {
            // 精英副本次数
            object[] object1 = (object[])response["proc"];
            // The proc array is copied element by element into a fresh int array, replacing the
            // old counts.
            mEliteCount = new int[object1.Length];
            for (int i = 0; i < object1.Length; i++)
            {
                mEliteCount[i] = (int)object1[i];
            }

            // 数据转换
            object[] obj = (object[])response["listvo"];

            ListCollection eliteDataCollection = new ListCollection();
            foreach (ASObject vo in obj)
            {
                FubenEliteListVO blockVO = ObjectHelper.Get<FubenEliteListVO>(vo);
                eliteDataCollection.Add(blockVO);
            }
            mEliteDungeonList = eliteDataCollection;
            // Elite entries are also stored in reverse reply order.
            mEliteDungeonList.Reverse();

            // mDungeonEliteCount tracks the number of elite entries after each reply.
            mDungeonEliteCount = mEliteDungeonList.Count;
            NotifyAnObserver("EliteDungeonResult", null);
            Logger.Log("Data conversion completed for elite dungeon！");
        }
        else
        {
            Alert.Show(result.msg);
        }
    }

    private void FightEliteNPCCallback(ASObject response, ASObject request)
    {
    }

    /// <summary>
    /// 普通副本排名数据初始化返回
    /// </summary>
    /// <param name="response"></param>
    /// <param name="request"></param>
    private void RankListCallback(ASObject response, ASObject request)
    {
        // Success replaces both the player's own entry and the ranking list; failure shows the
        // server message and keeps the previous ranking.
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (result.result == 1)
        {
            mSelfRankInfo = ObjectHelper.Get<FubenOrderListVO>(response["selfinfo"]);
            // 普通副本排名数据转换
            object[] rankInfo = (object[])response["listvo"];

            ListCollection dungeonRankListData = new ListCollection();
            foreach (ASObject vo in rankInfo)
            {
                // 排行列表
                FubenOrderListVO blockVO = ObjectHelper.Get<FubenOrderListVO>(vo);
                // Every ranking row is given type 1; the selfinfo entry is not tagged.
                blockVO.type = 1; // 战队排名前5 我的排名
                dungeonRankListData.Add(blockVO);
            }
            mDungeonRankListInfo = dungeonRankListData;
            NotifyAnObserver("DungeonRankListResult", 1);
        }
        else
        {
            Alert.Show(result.msg);
        }
    }

    //挑战返回
    private void ChallengeNpcCallback(ASObject response, ASObject request)
    {
		// On a failed check nothing is stored and no battle starts.
		if (ActionResult.Check (response["actionResult"])) 
		{
            mCurFightNpcId = (int)request["npc_id"];
            mCurDegree = (int)request["type_army"];
            // Clearing here means a non-null mExtraReward at OnBattleFinish can only come from
            // drops received after this challenge started.
            mExtraReward = null;

            // BattleModel is fetched through ModelManager each time instead of being cached in a
            // field.
            BattleModel batteModel = ModelManager.GetModel<BattleModel>();

            // 创建副本战斗数据,请求战斗
            BattleDungeonValue data = new BattleDungeonValue();
            data.dungeonID = (int)request["dungeon_id"];
            data.npcID = (int)request["npc_id"];
            data.armyType = (int)request["type_army"];
            data.heroes = ObjectHelper.Get<List<BattleArmyValue>>(response["herolist"]);

            // The finish handler is subscribed before StartBattle, so a result raised while the
            // battle starts is still received.
            batteModel.AddObserver("BattleFinish", OnBattleFinish);
            batteModel.StartBattle(data);
		}
	}

    /// <summary>
    /// 战斗结束回调
    /// </summary>
    /// <param name="data"></param>
    private void OnBattleFinish(object data)
    {
        // Handles the end of a normal-dungeon battle using mCurFightNpcId and mCurDegree, which
        // ChallengeNpcCallback stored earlier.
        BattleModel batteModel = ModelManager.GetModel<BattleModel>();
        // Unsubscribing first keeps this handler from reacting to a later battle that belongs to
        // another mode.
        batteModel.RemoveObserver("BattleFinish", OnBattleFinish);

        if (batteModel.Result == BattleResult.Victory) // 获胜
        {
            UpdateFightSuccess();
            // The extra-reward view is signalled only after a win and only when lucky drops exist
            // for this battle.
            if(mExtraReward!=null )
            {
                NotifyAnObserver("DungeonFightExtraResult", null);
            }
            Logger.Log("Won the dungeon battle！");
        }
        else // 失败
        {
            UpdateFightFailed();
            Logger.Log("Lost the dungeon battle！");
        }
    }

    /// <summary>
    /// No request values are kept here, because elite results are refreshed by requesting the list
    /// again instead of being adjusted locally.
    /// </summary>
    private void ChallengeEliteNpcCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (result.result == 1)
        {
            BattleModel batteModel = ModelManager.GetModel<BattleModel>();

            // 创建精英副本战斗数据,请求战斗
            BattleEliteValue data = new BattleEliteValue();
            data.eliteID = (int)request["elite_id"];
            data.heroes = ObjectHelper.Get<List<BattleArmyValue>>(response["herolist"]);

            batteModel.AddObserver("BattleFinish", OnEliteBattleFinish);
            batteModel.StartBattle(data);
        }
        else
        {
            Alert.Show(result.msg);
        }
    }

    /// <summary>
    /// 战斗结束回调
    /// </summary>
    /// <param name="data"></param>
    private void OnEliteBattleFinish(object data)
    {
        BattleModel batteModel = ModelManager.GetModel<BattleModel>();
        batteModel.RemoveObserver("BattleFinish", OnEliteBattleFinish);

        if (batteModel.Result == BattleResult.Victory) // 获胜
        {
            // A win triggers a new elite list request, so mEliteCount and the unlocks come from
            // the server's EliteCallback rather than local edits.
            DoInitializeEliteDungeon();
            NotifyAnObserver("EliteDungeonFightSuccess", null);
            Logger.Log("Won the elite dungeon battle！");
        }
        else // 失败
        {
            UpdateEliteFightFailed();
            Logger.Log("Lost the elite dungeon battle！");
        }
    }
 
	// 获取宝箱奖励返回
	private void GetStarRewardCallback(ASObject response, ASObject request)
	{    
		// On success the reward popup is shown and the box-state observers are told, after which
		// the red point for that dungeon is recalculated.
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

		if (result.result == 1) 
		{
			// 数据转换
			List<ResourceValue> obj = ObjectHelper.Get<List<ResourceValue>> (response["rewardvo"]);
			RewardPopup.Show(obj);	
            // 更新宝箱状态
            NotifyAnObserver("GetDungeonStarReward", null);
            int dungeonId = (int)request["dungeon_id"];
            // The dungeon id is taken from the request because the reply only carries the reward
            // items.
            UpdateDungeonRewardPoint(dungeonId);
		}			
	}

	// 活动副本数据返回
	private void GetActivityDungeonCallback(ASObject response, ASObject request)
	{    
		// Event dungeons replace mActivityDungeonList on success; failures show the server
		// message.
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

		if (result.result == 1) 
		{
			// 数据转换
			object[] obj = (object[])response["listvo"];
            
			ListCollection activityDataCollection = new ListCollection();
			foreach (ASObject vo in obj) 
			{
				FubenActivityListVO blockVO = ObjectHelper.Get<FubenActivityListVO> (vo);
				activityDataCollection.Add (blockVO);
			}
			// Unlike the normal and elite lists, this list keeps the reply's order.
			mActivityDungeonList = activityDataCollection;
            
            NotifyAnObserver("ActivityDungeonResult", false);
		} 
		else 
		{
			Alert.Show (result.msg);
		}
	}

	// 请求挑战活动副本返回
	private void ChallengeActivityNpcCallback(ASObject response, ASObject request)
	{    
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

		if (result.result == 1) 
		{
			// Stored so that OnActivityBattleFinish knows which event entry to charge for the
			// attempt.
			mCurDungeonActivityId = (int)request["dungeon_id"];
			
			BattleModel batteModel = ModelManager.GetModel<BattleModel> ();
			
			// 创建活动副本战斗数据,请求战斗
			BattleActivityDungeonValue data = new BattleActivityDungeonValue ();
			data.dungeonID = (int)request ["dungeon_id"];
			data.heroes = ObjectHelper.Get<List<BattleArmyValue>> (response ["herolist"]);
			
			// The same subscribe-then-start order as the normal challenge; the handler removes
			// itself when the battle ends.
			batteModel.AddObserver ("BattleFinish", OnActivityBattleFinish);
			batteModel.StartBattle (data);
            Logger.Log("Request event dungeon battle returning data.！");
		} 
		else 
		{
			Alert.Show(result.msg);
		}
	}

	/// <summary>
	/// 活动副本 战斗结束回调
	/// </summary>
	/// <param name="data"></param>
	private void OnActivityBattleFinish(object data)
	{
		// Adjusts the remaining attempts of the event just fought, then refreshes the event views.
		BattleModel batteModel = ModelManager.GetModel<BattleModel> ();
		batteModel.RemoveObserver ("BattleFinish", OnActivityBattleFinish);
		
		if (batteModel.Result == BattleResult.Victory) 
		{
			// proc is treated as remaining attempts: a win lowers it by one and never below 0,
			// logging instead when it is already 0.
			foreach (FubenActivityListVO vo in mActivityDungeonList) 
			{
				if(vo.dungeon_id == mCurDungeonActivityId)
				{
					// 剩余次数减一，到0为止
                    if (vo.proc > 0)
                    {
                        vo.proc--;
                    }
                    else
                    {
                        Logger.Log("Event dungeon battle victory remaining attempts error.！");
                    }
				}
			}
			
			NotifyAnObserver("ActivityDungeonResult",false);
            Logger.Log("Won the event dungeon battle！");
		} 
		else 
		{
			// On a loss only dungeon 250003 uses up an attempt and refreshes the view; a loss in
			// any other event changes nothing.
			if(mCurDungeonActivityId == 250003) // 龙王副本特殊的处理方式
			{
				foreach (FubenActivityListVO vo in mActivityDungeonList) 
				{
					if(vo.dungeon_id == mCurDungeonActivityId)
					{
                        if (vo.proc > 0)
                        {
                            vo.proc--;
                        }
                        else
                        {
                            Logger.Log("Event dungeon battle victory remaining attempts error.！");
                        }
					}
				}
				
				NotifyAnObserver("ActivityDungeonResult",false);
			}
            Logger.Log("Lost the event dungeon battle！");
		}
	}

    /// <summary>
    /// 预购买副本返回
    /// </summary>
    /// <param name="response"></param>
    /// <param name="request"></param>
	private void PreBuyFubenCallback(ASObject response, ASObject request)
	{    
		// Copies the purchase quote into mFubenPreBuyData; the type is taken from the request
		// because the reply does not include it.
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (result.result == 1) 
		{
			// ftype follows the request values sent by DoPreBuyFuben: 1 is elite and the other
			// values are event dungeons.
			mFubenPreBuyData.type = (int)request["ftype"];// 副本类型:1-精英副本;2-活动副本
			mFubenPreBuyData.gold = (int)response["gold"];
			mFubenPreBuyData.has_buy = (int)response["has_buy"];// 剩余购买次数
			mFubenPreBuyData.vip_lv = (int)response["vip_lv"];
			mFubenPreBuyData.max_buy = (int)response["max_buy"];// 最大可购买次数

			NotifyAnObserver("GetFubenPreBuy", null);
		}  
		else 
		{
			Alert.Show(result.msg);
		}
	}

	/// <summary>
	/// 购买副本返回
	/// </summary>
	/// <param name="response"></param>
	/// <param name="request"></param>
	private void BuyFubenCallback(ASObject response, ASObject request)
	{    
		// On success ftype 1 updates the elite counters; any other ftype updates the event entry
		// named by mCurBuyActivityDungeonId.
		if (ActionResult.Check (response)) 
		{
			int ftype = (int)request["ftype"];// 副本类型:1-精英副本;2-活动副本
			if(ftype == 1)
			{
				if(mEliteCount != null)
				{
					// A bought attempt is added only when used equals the limit. For example,
					// [5,5] becomes [5,6]; otherwise an error alert is shown and the counters stay
					// as they are.
					if(mEliteCount[0] == mEliteCount[1])
					{
						mEliteCount[1]++;
						NotifyAnObserver("EliteDungeonFightSuccess", null);
						LabelAlert.Show("Bought successfully.！");
					}
					else
					{
						Alert.Show("DungeonModel code:390 Error！");
					}
				}
			}
			else
			{
				// 更新该副本的预购买次数,目前一次只购买一个副本
				if(mCurBuyActivityDungeonId > 0)
				{
					// Only the event entry whose id matches the pending purchase is changed.
					foreach (FubenActivityListVO vo in mActivityDungeonList) 
					{
						if(vo.dungeon_id == mCurBuyActivityDungeonId)
						{
							// 再次确定可预购买次数 最大是0
							if(vo.proc <= 0)
							{
								// The purchase raises proc only from 0 or below, so a bought
								// attempt turns 0 into 1; a positive proc is left as it is and
								// logged.
								vo.proc++;
							}
							else
							{
                                Logger.Log("Event dungeon purchase attempts error.！");
							}
						}
					}
					
					NotifyAnObserver("ActivityDungeonResult",false);
					// Reset after the update so that a later buy reply without a new selection
					// goes to the error branch.
					mCurBuyActivityDungeonId = 0;
				}
				else
				{
					Alert.Show("DungeonModel code:411 Error！");
				}
			}
		}  	
	}
	
	//清空快扫返回
	private void CleanQuickProcCallback(ASObject response, ASObject request)
	{    
		// A successful clear stops the wait at once by setting the countdown to 0; the timer
		// handler then removes itself on its next tick.
		if (ActionResult.Check (response)) 
		{
			mDungeonSweepNPCTime = 0;
			mDungeonSweepNPCCleanCount = mDungeonSweepNPCCleanCount+1;
            NotifyAnObserver("DungeonTopupCleanResult", null);
		}  	
	}

    // 副本扫荡剩余时间值返回
    private void GetDungeonSweepDataCallback(ASObject response, ASObject request)
    {
        // Only the countdown and clean count are refreshed; the timer is not restarted here and no
        // observer is notified.
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (result.result == 1)
        {
            // 数据转换
            mDungeonSweepNPCTime = (int)response["ctime"];
            mDungeonSweepNPCCleanCount = (int)response["clean_time"];
        }
        else
        {
            Alert.Show(result.msg);
        }

    }

	// 兑换英雄星标判断
	private void AllStarChangeCallback(ASObject response, ASObject request)
	{    
		// Stores the three exchange values from the reply so the collect-star view can read them
		// after GetCollectStarSuccess.
		ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

		if (result.result == 1) 
		{
			// 数据转换
			mCollectStarData.starGetRewardStateAndId = (int)response ["has"];
			mCollectStarData.hasNum = (int)response ["pnum"];
			mCollectStarData.starId = (int)response ["star_id"];
			NotifyAnObserver ("GetCollectStarSuccess",null);
		} 
		else 
		{
			Alert.Show (result.msg);
		}
	}

	// 兑换英雄返回
	private void AllRewardChangeCallback(ASObject response, ASObject request)
	{
		// A failed exchange still sends DungeonCollectStarResult, so the view can close its
		// pending state either way.
		if (ActionResult.Check (response["actionResult"])) 
		{	
			int isGold = (int)request["is_gold"];
			// The reward config is looked up with the exchange state stored before this reply,
			// which is why the fields are overwritten only after the popup has been built.
			XmlCollectStar collectData = XmlModel.Get<XmlCollectStar> (mCollectStarData.starGetRewardStateAndId);
			ResourceValue resourceData;
			// A positive is_gold in the request selects reward2 and anything else selects reward1;
			// each is parsed by GetResourceValue from a "bid,id,num" string.
			if(isGold > 0)
			{
				resourceData = GetResourceValue (collectData.reward2);
			}
			else
			{
				resourceData = GetResourceValue (collectData.reward1);	
			}		
			List<ResourceValue> reward = new List<ResourceValue> ();
			reward.Add (resourceData);
			RewardPopup.Show (reward);	

			// 重新初始化
			mCollectStarData.starGetRewardStateAndId = (int)response ["has"];
			// The exchange state is refreshed from the reply so that the next exchange uses the
			// new config key.
			mCollectStarData.hasNum = (int)response ["pnum"];
			mCollectStarData.starId = (int)response ["star_id"];

            NotifyAnObserver("DungeonCollectStarResult", null);
			NotifyAnObserver ("GetCollectStarSuccess",null);

	   } 
	   else 
	   {
           // Failure path: only the result notification is sent and the stored exchange state
           // stays unchanged.
           NotifyAnObserver("DungeonCollectStarResult", null);
		}
	}

    // 返回挑战副本当前次数
	private void GetChallengeProcCallback(ASObject response, ASObject request)
	{
		// The counts are not stored in a field; they reach observers only as the argument of the
		// notification.
		if (ActionResult.Check (response["actionResult"])) 
		{	
			DungeonGoldBuyFightData fightBuyData = new DungeonGoldBuyFightData();
			fightBuyData.num = (int)response["num"];
			fightBuyData.gold = (int)response["gold"];
			fightBuyData.proc_count = (int)response["proc_count"];
			NotifyAnObserver("DungeonGoldBuyFightResult", fightBuyData);
		}
	}

	// 重置挑战副本次数
	private void ResetChallengeProcCallback(ASObject response, ASObject request)
	{    
		// Looks up the node by the ids that DoDungeonBuyChallengeProc sent and resets its fight
		// count.
		if (ActionResult.Check (response)) 
		{
			int dungeonId = (int)request["dungeon_id"];
			int npcId = (int)request["npc_id"];

			foreach (FubenDungeonListVO vo in mGeneralDungeonList) 
			{
				if (vo.dungeon_id == dungeonId)
				{
					foreach(DungeonNpcArmyInfoVO npcData in vo.npc_info)
					{
						if(npcData.npc_id == npcId)
						{
							// Setting fight to 0 gives the node a full set of attempts again,
							// since the fight paths compare fight against fight_times.
							npcData.fight = 0;
							NotifyAnObserver ("DungeonGoldBuyFightSuuccess", npcData);
							// Returns at the first match. If no node matches, no notification is
							// sent.
							return;
						}
					}

				}
			}
		}  
	}

    /// <summary>
    /// 获取普通副本数据
    /// </summary>
	public void DoInitializeGeneralDungeon()
    {
        // The reply is handled by GeneralDungeonCallback, which replaces the normal list and
        // restarts the sweep countdown.
        mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                   (int)FubenMsgType.REQ_QUERY_FUBEN_DATA,
                                   null);
        Logger.Log("Request normal dungeon data initialization.！");
    }

    /// <summary>
    /// 快速扫荡副本
    /// </summary>
    /// <param name="type_army"></param>
    /// <param name="npc_id"></param>
    public void DoQuickBattle(int type_army, int npc_id)
    {
		// A type_army of 0 or below is rejected locally and only logged, so no request is sent.
		if (type_army > 0)
        {
            ASObject asData = new ASObject();
            // The dungeon id comes from mCurDungeonVO, which EnterDungeonMap must have set; only
            // the node id and difficulty are passed in.
            asData["dungeon_id"] = mCurDungeonVO.dungeon_id;
            asData["npc_id"] = npc_id;
			asData["type_army"] = type_army;
            mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                       (int)FubenMsgType.REQ_SWEEP,
                                       asData);
        }
        else
        {
            Logger.Log("Request speedy battle data error.！");
        }
    }

    /// <summary>
    /// 获取排行数据
    /// </summary>
    public void DoRankList()
    {
        // No arguments are needed; RankListCallback fills mSelfRankInfo and mDungeonRankListInfo.
        mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                   (int)FubenMsgType.REQ_GET_TOP_FIVE,
                                   null);
    }

    /// <summary>
    /// 发送开始挑战
    /// </summary>
	public void DoChallengeNpc(int type_army, int npc_id)
    {
		// The request's dungeon_id, npc_id and type_army come back to ChallengeNpcCallback as its
		// request argument, where they become the current node and difficulty.
		if (type_army > 0)
        {
            ASObject asData = new ASObject();
            asData["dungeon_id"] = mCurDungeonVO.dungeon_id;
            asData["npc_id"] = npc_id;
			asData["type_army"] = type_army;
            mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                       (int)FubenMsgType.REQ_ENTER_FUBEN_BATTLE,
                                       asData);
        }
        else
        {
            Logger.Log("Request battle data error.！");
        }
    }

    /// <summary>
    /// 获取精英副本数据
    /// </summary>
    public void DoInitializeEliteDungeon()
    {
        // Also called after an elite win and when a normal win unlocks an elite dungeon, so the
        // elite list is refreshed from the server.
        mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                   (int)FubenMsgType.REQ_FUBEN_ELITES_DATA,
                                   null);
    }

    /// <summary>
    /// 发送挑战精英副本
    /// </summary>
    public void DoChallengeEliteNpc(int elite_id)
    {
        // Ids of 0 or below are only logged; otherwise the reply goes to
        // ChallengeEliteNpcCallback.
        if (elite_id > 0)
        {
            ASObject asData = new ASObject();
            asData["elite_id"] = elite_id;
            mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                       (int)FubenMsgType.REQ_ENTER_FUBEN_BATTLE_ELITE,
                                       asData);
        }
        else
        {
            Logger.Log("Request elite dungeon battle data error.！");
        }
    }

    /// <summary>
    /// 发送获取副本宝箱
    /// </summary>
    public void DoGetStarReward(int cstar)
    {
        // cstar must be positive. The request is made for the dungeon currently held in
        // mCurDungeonVO.
        if (cstar > 0)
        {
            ASObject asData = new ASObject();
            asData["dungeon_id"] = mCurDungeonVO.dungeon_id;
            asData["cstar"] = cstar;
            mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
                                       (int)FubenMsgType.REQ_CHAPTER_REWARD_STAR,
                                       asData);
        }
        else
        {
            Logger.Log("Request star rewards data error.！");
        }
    }

	/// <summary>
	/// 发送获取活动副本数据
	/// </summary>
	public void DoGetActivityFuben()
	{
		// The reply goes to GetActivityDungeonCallback, which replaces mActivityDungeonList.
		mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
		                           (int)FubenMsgType.REQ_GET_ACTIVITY_FUBEN,
		                           null);
	}

	/// <summary>
	/// 发送挑战活动副本
	/// </summary>
	public void DoChallengeActivityNpc(int dungeon_id)
	{
		// Dungeon ids of 0 or below are only logged; the accepted id is sent back to
		// ChallengeActivityNpcCallback with the reply.
		if (dungeon_id > 0)
		{
			ASObject asData = new ASObject();
			asData["dungeon_id"] = dungeon_id;
			mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
			                           (int)FubenMsgType.REQ_ENTER_ACTIVITY_FUBEN,
			                           asData);
		}
		else
		{
            Logger.Log("Request elite dungeon battle data error.！");
		}
	}

	/// <summary>
	/// 发送预购买副本
	/// </summary>
	public void DoPreBuyFuben(int ftype)
	{
		// Only a positive ftype is sent; the quote arrives in PreBuyFubenCallback.
		if (ftype > 0)
		{
			ASObject asData = new ASObject();
			asData["ftype"] = ftype;
			mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
			                           (int)FubenMsgType.REQ_PRE_BUY_FUBEN,
			                           asData);
		}
		else
		{
            Logger.Log("Request additional dungeon purchase attempts lead data error.！");
		}
	}

	/// <summary>
	/// 发送购买副本
	/// </summary>
	public void DoBuyFuben(int ftype)
	{
		// For event ftypes, mCurBuyActivityDungeonId must be set before this call, because the
		// reply handler uses it to find the entry to update.
		if (ftype > 0)
		{
			ASObject asData = new ASObject();
			asData["ftype"] = ftype;
			mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
			                           (int)FubenMsgType.REQ_BUY_FUBEN,
			                           asData);
		}
		else
		{
            Logger.Log("Request additional dungeon purchase attempts lead data error.！");
		}
	}

	/// <summary>
	/// 发送快扫清除剩余时间数据
	/// </summary>
	public void DoCleanQuickProc()
	{
		// The reply is handled by CleanQuickProcCallback, which sets the countdown to 0 and raises
		// the clean count.
		mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
		                           (int)FubenMsgType.REQ_SWEEP_CLEAN_TIME,
		                           null);
	}

	/// <summary>
	/// 发送快扫剩余时间数据
	/// </summary>
	public void DoDungeonSweepData()
	{
		// Only refreshes the countdown values in GetDungeonSweepDataCallback; it does not start
		// the timer.
		mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
		                           (int)FubenMsgType.REQ_GET_FUBEN_PROC,
		                           null);
	}

	/// <summary>
	/// 发送星星个数请求
	/// </summary>
	public void DoDungeonCollectStar()
	{
		// Sent by GeneralDungeonCallback and UpdateFightSuccess once the star total reaches the
		// exchange threshold, and available to views as well.
		mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
		                           (int)FubenMsgType.REQ_EXCHANGE_STAR,
		                           null);
	}

	/// <summary>
	/// 发送兑换该英雄请求
	/// </summary>
	public void DoDungeonCollectStarReward(int stars,int isGold)
	{
		// A non-positive star count is only logged. isGold is passed as sent, and the reply
		// handler picks the reward from the request's is_gold.
		if (stars > 0)
		{
			ASObject asData = new ASObject();
			asData["star"] = stars;
			asData["is_gold"] = isGold;
			mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
			                           (int)FubenMsgType.REQ_EXHANGE_HERO_START,
			                           asData);
		} 
		else 
		{
			Logger.Log("Request star rewards collection data error.！");
		}
	}

	/// <summary>
	/// 请求获取当前副本所有关卡已经挑战次数
	/// </summary>
	public void DoDungeonGetChallengeProc()
	{
		mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
		                           (int)FubenMsgType.REQ_GET_ELITE_HARD_BATTLE_NUM,
		                           null);
	}

	/// <summary>
	/// 请求金币购买副本挑战次数
	/// </summary>
	public void DoDungeonBuyChallengeProc(int dungeonId,int npcId)
	{
		// Both ids must be positive; on success ResetChallengeProcCallback resets that node's
		// fight count.
		if (dungeonId > 0 && npcId > 0)
		{
			ASObject asData = new ASObject();
			asData["dungeon_id"] = dungeonId;
			asData["npc_id"] = npcId;
			mSocketManager.PushMessage((int)MessageType.FUBEN_MODEL,
			                           (int)FubenMsgType.REQ_ADD_NORMAL_ELITE_TIMES,
			                           asData);
		} 
		else 
		{
			Logger.Log("Request current dungeon purchase attempts node data error.！");
		}
	}

	/// <summary>
	/// 进入地图界面
	/// </summary>
	/// <param name="voData"></param>
	public void EnterDungeonMap(FubenDungeonListVO voData)
	{
		// Only records the selected dungeon; later calls change this object, so edits show up
		// wherever the same instance is held.
		mCurDungeonVO = voData;
	}

	/// <summary>
	/// 解析副本宝箱奖励数据
	/// </summary>
	/// <param name="boxReward"></param>
	/// <param name="boxId"></param>
	public void OpenDungeonBoxReward(string boxReward, int boxId)
	{
		// Entries are separated by '|' and fields by ','. For example, "1,10,2|2,20,5" gives two
		// items: type 1, id 10, count 2 and type 2, id 20, count 5. A non-numeric field makes
		// int.Parse throw, and an entry with fewer than three fields raises an index exception.
		string[] reward = boxReward.Split ('|');
		int length = reward.Length;
		ItemValue[] itemData = new ItemValue[length];
		for (int i = 0; i < length; i++) 
		{
			string[] itemList = reward[i].Split(',');
			ItemValue value = new ItemValue();
			value.type = int.Parse(itemList[0]);
			value.id = int.Parse(itemList[1]);
			value.count = int.Parse(itemList[2]);

			itemData[i] = value;
		}

		mGeneralDungeonBoxReward = itemData;
	}
	 
	/// <summary>
	/// 进入精英副本地图界面
	/// </summary>
	/// <param name="voData"></param>
	public void EnterDungeonEliteFight(FubenEliteListVO voData)
	{
		// Only records the selected elite entry for later views.
		mCurDungeonEliteVO = voData;
	}

	/// <summary>
	/// 更新普通副本挑战成功数据
	/// </summary>
	public void UpdateFightSuccess()
	{ 
        // Applies a normal win locally: it marks the node beaten, unlocks the next stage and
        // possibly a new dungeon, awards a star for a higher difficulty, counts the attempt and
        // reveals a follow-on node. Stronghold config for mCurFightNpcId drives each step.
        XmlStronghold npcData = XmlModel.Get<XmlStronghold>(mCurFightNpcId);
        foreach (DungeonNpcArmyInfoVO vo in mCurDungeonVO.npc_info)
        {
            // Only the node that was fought is updated, and the loop stops after it.
            if (vo.npc_id == mCurFightNpcId)
            {
                //第一次初始为0
                if (vo.is_beat <= 0)
                {
                    // 记录是否挑战
                    vo.is_beat = 1;
                    //--------小关
                    if (npcData.next_mission_id > 0)
                    {
                        // The next stage is opened in the list and its first node is shown.
                        foreach (FubenDungeonListVO vodata in mGeneralDungeonList)
                        {
                            if (vodata.dungeon_id == npcData.next_mission_id)
                            {
                                vodata.is_open = 1;
                                vodata.npc_info[0].show = 1;
                                break;
                            }
                        }
                        //--------大关
                        XmlDungeon data_dungeon = XmlModel.Get<XmlDungeon>(npcData.next_mission_id);
                        if (data_dungeon.next_dungeon > 0)
                        {
                            XmlDungeon data = XmlModel.Get<XmlDungeon>(data_dungeon.next_dungeon);

                            // The placeholder starts locked with no stars and only the id, star
                            // total, box slots and node ids filled in.
                            FubenDungeonListVO tempData = new FubenDungeonListVO();
                            tempData.dungeon_id = data.id;
                            tempData.is_open = 0;
                            tempData.cur_star = 0;
                            tempData.all_stars = data.all_stars;

                            // One box slot is created per threshold in star_level, each starting
                            // at state 0.
                            int starLength = data.star_level.Split(',').Length;
                            tempData.change = new int[starLength];
                            for (int i = 0; i < tempData.change.Length; i++)
                            {
                                tempData.change[i] = 0;
                            }

                            // One node entry is created per id in cpoint, with every other field
                            // left at its default.
                            int npcLength = data.cpoint.Length;
                            tempData.npc_info = new DungeonNpcArmyInfoVO[npcLength];
                            for (int i = 0; i < npcLength; i++)
                            {
                                tempData.npc_info[i] = new DungeonNpcArmyInfoVO();
                                tempData.npc_info[i].npc_id = data.cpoint[i];
                            }

                            ListCollection newList = new ListCollection();
                            // The list is copied back to front, the new entry is appended and the
                            // result is reversed. For example, [A,B,C] becomes [C,B,A,T] and then
                            // [T,A,B,C], so the new dungeon lands at the front and the rest keep
                            // their order.
                            for (int i = mGeneralDungeonList.Count; i > 0; --i)
                            {
                                newList.Add(mGeneralDungeonList[i - 1]);
                            }
                            newList.Add(tempData);

                            mGeneralDungeonList = newList;
                            mGeneralDungeonList.Reverse();

                            mGeneralCount = mGeneralCount + 1;
                        }
                        NotifyAnObserver("DungeonOpenNextAlert", null);

                        NotifyAnObserver("GeneralDungeonResult", true);
                    }

                    // If the elite list is already loaded it is requested again; if it is empty it
                    // is requested only when the user's level is 15 or higher.
                    if (npcData.next_elite_dungeon_id > 0)
                    {
                        if (mEliteDungeonList.Count > 0)
                        {
                            DoInitializeEliteDungeon();
                        }
                        else
                        {
                            if (GlobalModel.GetUser().level >= 15)
                            {
                                DoInitializeEliteDungeon();
                            }
                        }
                    }
                }
                //-------打赢第几次
                if (mCurDegree > vo.degree)
                {
                    //--------打赢普通NPC
                    if (vo.degree < 3)
                    {
                        // degree is capped at 3, while cur_star and the overall star total still
                        // rise by one for each win at a higher difficulty.
                        vo.degree++;
                    }
                    mCurDungeonVO.cur_star++;
                    mCurDungeonAllStar++;
                    XmlDungeon dungeonData = XmlModel.Get<XmlDungeon>(mCurDungeonVO.dungeon_id);
                    // Every threshold the new star count reaches turns its box claimable. For
                    // example, with star_level "3,6,9" and cur_star 6, boxes 0 and 1 become 1
                    // unless they are already 2, which is the claimed state set by
                    // UpdateBoxRewardData.
                    string[] starLevel = dungeonData.star_level.Split(',');
                    for (int i = 0; i < starLevel.Length; i++)
                    {
                        if (mCurDungeonVO.cur_star >= int.Parse(starLevel[i]))
                        {
                            if (mCurDungeonVO.change[i] < 2)
                            {
                                mCurDungeonVO.change[i] = 1;
                            }
                        }
                    }

                    // The red point is recalculated after the box states change.
                    UpdateDungeonRewardPoint(mCurDungeonVO.dungeon_id);
                }

                // The attempt count rises by one but is not raised past the config's fight_times.
                if (vo.fight < npcData.fight_times)
                {
                    vo.fight++;
                }
                // The exchange query is sent only when the total is exactly 13, so it fires once
                // at that star rather than on every later win.
                if (mCurDungeonAllStar == 13)
                {
                    DoDungeonCollectStar();
                }
                break;
            }
        }

        //------------打赢精英小BOSS开启bigBOSS
        if (npcData.next_stronghold > 0)
        {
            // A win on this node can reveal the node named by next_stronghold; isPlay is set only
            // when that node was hidden before.
            foreach (DungeonNpcArmyInfoVO vo in mCurDungeonVO.npc_info)
            {
                if (vo.npc_id == npcData.next_stronghold)
                {
                    if (vo.show == 0)
                    {
                        vo.show = 1;
                        vo.isPlay = true;
                        Logger.Log("Open next node！");
                        break;
                    }
                }
            }
        }
       
        // Both notifications are sent for every win, including one that awards no star or unlock.
        NotifyAnObserver("GeneralDungeonFightSuccess", null);
        NotifyAnObserver("GeneralDungeonUpdate", mCurDungeonVO.dungeon_id);// 同一副本更新显示 
	}

	public void UpdateFightFailed()
	{
		
	}

    /// <summary>
    /// 获取副本总星星数
    /// </summary>
    /// <returns></returns>
	public int GetCurStarCount()
	{
		// Adds up the positive cur_star values of all normal dungeons; an empty list gives 0.
		int starCount = 0;
		foreach(FubenDungeonListVO vo in mGeneralDungeonList)
		{
			if(vo.cur_star > 0)
			{
				starCount = starCount + vo.cur_star;
			}
		}
		return starCount;
	}

    /// <summary>
    /// 更新精英副本挑战成功数据
    /// </summary>
	public void UpdateEliteFightSuccess()
	{
		// Raises the used count without going past the limit and notifies only when the counts
		// have been loaded.
		if (mEliteCount != null) 
		{
			if (mEliteCount[0] < mEliteCount[1]) 
			{
				mEliteCount[0]++;
			}
			
			NotifyAnObserver ("EliteDungeonFightSuccess", null);
		}
	}

	public void UpdateEliteFightFailed()
	{
		
	}

	/// <summary>
	/// 更新宝箱奖励状态
	/// </summary>
	/// <param name="boxId"></param>
	/// <param name="type"></param>
	public void UpdateBoxRewardData(int boxId, string type)
	{
		// Box states here: "GetBoxReward" sets 2 (claimed) and "CanGetBoxReward" sets 1
		// (claimable). Any other string leaves the state unchanged but still copies and notifies.
		if (type == "GetBoxReward") 
		{
			mCurDungeonVO.change[boxId] = 2;
		}
		else if (type == "CanGetBoxReward")
		{
			mCurDungeonVO.change[boxId] = 1;
		}

		// The new state is copied into the list entry with the same dungeon id so that the list
		// view matches mCurDungeonVO.
		for(int i=0; i<mGeneralDungeonList.Count; i++)
		{
			if(((FubenDungeonListVO)mGeneralDungeonList[i]).dungeon_id == mCurDungeonVO.dungeon_id)
			{
				((FubenDungeonListVO)mGeneralDungeonList[i]).change[boxId] = mCurDungeonVO.change[boxId];
				break;
			}
		}

		NotifyAnObserver ("GeneralDungeonGetBoxRewardSuccess", null);   
	}

    /// <summary>
    /// 快速打副本数据更新
    /// </summary>
    /// <param name="npcId"></param>
	public void UpdateMopUpSuccess(int npcId, int degree)
	{
        // A sweep adds at most 10 attempts and never goes past fight_times. For example,
        // fight_times 20 and fight 5 give 15 after the sweep, while fight 14 becomes 20. A node
        // already at its limit is unchanged.
        XmlStronghold npcData = XmlModel.Get<XmlStronghold>(npcId);
        foreach (DungeonNpcArmyInfoVO vo in mCurDungeonVO.npc_info)
		{
            if (vo.npc_id == npcId)
			{
                if (vo.fight < npcData.fight_times)
				{
                    if (npcData.fight_times - vo.fight < 10)
					{
						mDungeonSweepNPCTime = 0;
						vo.fight += (npcData.fight_times - vo.fight);
					}
					else
					{
						mDungeonSweepNPCTime = 0;
						vo.fight += 10;
					}
                    StarMopUpTimer();
				}
				break;
			}
		}
			
		// The list entry for the current dungeon is pointed at the same npc_info array, so later
		// edits to either are shared.
		for(int i=0; i<mGeneralDungeonList.Count; i++)
		{
			if(((FubenDungeonListVO)mGeneralDungeonList[i]).dungeon_id == mCurDungeonVO.dungeon_id)
			{
				((FubenDungeonListVO)mGeneralDungeonList[i]).npc_info = mCurDungeonVO.npc_info;
				break;
			}
		}   
    }

    /// <summary>
    /// 获取普通副本数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public FubenDungeonListVO GetDungeonData(int id)
	{
		// Linear search by dungeon id; returns null when no entry matches.
		for(int i=0;i<mGeneralDungeonList.Count;i++)
		{
			FubenDungeonListVO LIVEVO = mGeneralDungeonList[i] as FubenDungeonListVO;
			if(LIVEVO.dungeon_id == id)
			{
				return LIVEVO;
			}
		}
		return null;
	}

	/// <summary>
	/// 是否第一次打该节点
	/// </summary>
    public bool IsFirstFightTheNode(int nodeId, int degree)
	{
		// Returns false when no dungeon has been entered or the node is not in it.
		if (mCurDungeonVO != null) 
		{
			foreach (DungeonNpcArmyInfoVO vo in mCurDungeonVO.npc_info) 
			{
				if (vo.npc_id == nodeId) 
				{
					// True when the node was never beaten or the requested difficulty is above the
					// best one cleared. For example, is_beat 1 with degree 2 returns true for
					// degree 3 and false for degree 2.
					return vo.is_beat == 0 || vo.degree < degree;
				}
			}
		}
		return false;
    }

    /// <summary>
    /// 副本扫荡开始计时
    /// </summary>
    public void StarMopUpTimer()
    {
        // Registers StarMopUpTimerHandler with UpdateManager using 1.0f; the handler lowers the
        // countdown on each call.
        UpdateManager.GetInstance().AddTimerHandler(StarMopUpTimerHandler, 1.0f);
    }

    /// <summary>
    /// 副本扫荡计时处理
    /// </summary>
    private void StarMopUpTimerHandler()
    {
        // Counts down to 0 and then unregisters itself through StopMopUpTimer, which also sets the
        // value to 0.
        if (mDungeonSweepNPCTime > 0)
        {
            mDungeonSweepNPCTime--;
        }
        else
        {
            StopMopUpTimer();
        }
    }

    /// <summary>
    /// 停止计时
    /// </summary>
    public void StopMopUpTimer()
    {
        // Removes the handler and clears the remaining time, so it can be called whether or not
        // the timer is running.
        UpdateManager.GetInstance().RemoveTimerHandler(StarMopUpTimerHandler);
        mDungeonSweepNPCTime = 0;
    }

    /// <summary>
    /// Parses a "bid,id,num" string from config. For example, "7,1001,1" gives bid 7, id 1001, num
    /// 1 and ctype "hero". Fewer than three fields or a non-numeric field makes the parse throw.
    /// </summary>
    public ResourceValue GetResourceValue(string strReward)
    {
        string[] rewardList = strReward.Split(',');
        ResourceValue reward = new ResourceValue();
        reward.bid = int.Parse(rewardList[0]);
        reward.id = int.Parse(rewardList[1]);
        reward.num = int.Parse(rewardList[2]);

        // Only the listed bids get a ctype; any other bid, 9 for example, leaves ctype unset.
        switch (reward.bid)
        {
            case 1:
                reward.ctype = "item";
                break;
            case 2:
                reward.ctype = "item_freagment";
                break;
            case 3:
                reward.ctype = "treasure";
                break;
            case 4:
                reward.ctype = "treasure_freagment";
                break;
            case 5:
                reward.ctype = "dress";
                break;
            case 6:
                reward.ctype = "item_consume";
                break;
            case 7:
                reward.ctype = "hero";
                break;
            case 8:
                reward.ctype = "hero_fragment";
                break;
            case 12:
                reward.ctype = "genuine_energy";
                break;
            default: 
                break;
        }
        return reward;
    }

    /// <summary>
    /// 获取副本是否通关信息
    /// </summary>
    /// <param name="normalDungeonNpcData"></param>
    /// <returns></returns>
    public bool isNormalDungeonPass(DungeonNpcArmyInfoVO[] normalDungeonNpcData)
    {
        // A dungeon counts as passed only when every node has is_beat equal to 1; an empty array
        // gives 0 == 0 and so returns true.
        bool isPassDungeon = true;
        int totalNum = normalDungeonNpcData.Length;
        int passNum = 0;
        foreach (DungeonNpcArmyInfoVO npcData in normalDungeonNpcData)
        {
            if (npcData.is_beat == 1)
            {
                passNum++;
            }
        }
        if (totalNum == passNum)
        {
            isPassDungeon = true;
        }
        else
        {
            isPassDungeon = false;
        }
        return isPassDungeon;
    }

    /// <summary>
    /// 更新副本奖励信息
    /// </summary>
    /// <param name="dungeonId"></param>
    public void UpdateDungeonRewardPoint(int dungeonId)
    {
        // Uses the same red-point rule as the list callback, a box state of 1 anywhere, and then
        // calls UpdateItem so bound views refresh that entry.
        foreach (FubenDungeonListVO fubenVo in mGeneralDungeonList)
        {
            if (fubenVo.dungeon_id == dungeonId)
            {
                foreach (int changeData in fubenVo.change)
                {
                    if (changeData == 1)
                    {
                        fubenVo.isRedPoint = 1;
                        break;
                    }
                    else
                    {
                        fubenVo.isRedPoint = 0;
                    }
                }
                mGeneralDungeonList.UpdateItem(fubenVo);
                break;
            }
        }
    }
}
