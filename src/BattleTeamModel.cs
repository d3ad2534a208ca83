/*
 * Holds the state of one team battle, from the server reply to what the battle screen reads during
 * playback. StartDragonBattle or StartReportBattle first sets the scene and battle type, then
 * sends a request. The reply for either protocol arrives in BattleCallback, which rebuilds every
 * list in ParseBattleData and only then opens the "BattleTeam" module. Data is sorted into the
 * local player's side ("owner") and the other side ("enemy"), whichever side attacked. Playback
 * then drains per-channel queues with GetCard and GetNextCourse, which remove what they return, so
 * each card or course is handed out once.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTeamModel : Model
{
    private List<BattleTeamUserValue> mOwnerUsers;           // 我方玩家信息
    private List<BattleTeamUserValue> mEnemyUsers;           // 敌方玩家信息
    
    private List<List<BattleCardValue>> mOwnerCards;         // 己方战斗单位
    private List<List<BattleCardValue>> mEnemyCards;         // 敌方战斗单位
    private List<List<BattleTeamChannelValue>> mChannels;    // 对战分路信息
    private List<List<BattleCourseValue>> mCourses;          // 战斗过程
    private List<BattleTeamRoundValue> mRounds;              // 玩家比赛顺序
    private List<ResourceValue> mRewards;                    // 战斗奖励
    /// <summary>
    /// One slot per channel, three in all. A course put here by AddBackupCourse is returned by
    /// GetNextCourse before anything in the channel's queue.
    /// </summary>
    private BattleCourseValue[] mBackupCourse;               // 回合备用数据

    private BattleTeamRewardValue mRewardValue;              // 战斗奖励数据
    private BattleSceneValue mSceneValue;                    // 战斗场景数据
    private BattleTeamType mType;                            // 战斗类型

    private bool mIsAttacker;                                // 是否是攻击方
    private SocketManager mSocketManager;

    /// <summary>
    /// Both protocols decode into BattleTeamFightValue and share BattleCallback, so a dragon battle
    /// and a replayed report go through the same parsing.
    /// </summary>
    public BattleTeamModel()
    {
        // 注册协议
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterProtocol(9, 38, typeof(BattleTeamFightValue));
        mSocketManager.RegisterProtocol(20, 2, typeof(BattleTeamFightValue));

        mSocketManager.RegisterCallback(9, 38, BattleCallback, true);
        mSocketManager.RegisterCallback(20, 2, BattleCallback, true);
    }
    void BattleCallback(ASObject response, ASObject request)
    {
        BattleTeamFightValue val = response["data"] as BattleTeamFightValue;
        // When the result check fails, nothing is parsed and the module is not opened. Only a
        // status of 0 shows its message to the player; other failures return silently.
        if (!ActionResult.Check(val.actionResult, false))
        {
            // 不能进行下一场战斗的错在这个地方处理
            if (val.actionResult.status == 0)
            {
                LabelAlert.Show(val.actionResult.msg, null);
            }
            return;
        }
        // 解析数据
        ParseBattleData(val);
        // 打开
        ModuleManager.Show("BattleTeam", null, true);
    }
    private void ParseBattleData(BattleTeamFightValue data)
    {
        UserValue uservalue = GlobalModel.GetUser();
        // 判断本方是否是攻击方
        mIsAttacker = false;
        // The local player counts as the attacker only when their id, as a string, matches a
        // userid in the attacking list; otherwise they are treated as the defender.
        for (int i = 0; i < data.teamInfo.akinfo.Length; ++i)
        {
            if (data.teamInfo.akinfo[i].userid == uservalue.id.ToString())
            {
                mIsAttacker = true;
                break;
            }
        }

        // 解析奖励数据
        mRewards = new List<ResourceValue>();
        if (data.rewardinfo != null)
        {
            mRewards.AddRange(data.rewardinfo);
        }
        mRewardValue = new BattleTeamRewardValue();
        mRewardValue.silver = data.silver;
        mRewardValue.exp = data.getexp;
        mRewardValue.soul = data.hero_soul;
        // AddReward also adds the num of any "exp" entry on top of getexp, and it leaves out the
        // entries GetDragon looks for.
        mRewardValue.AddReward(data.rewardinfo);

        // 解析用户信息
        if (mIsAttacker)
        {
            mOwnerUsers = new List<BattleTeamUserValue>(data.teamInfo.akinfo);
            mEnemyUsers = new List<BattleTeamUserValue>(data.teamInfo.dfinfo);
            // A win of 1 is a victory for the attacking side and 2 is a victory for the defending
            // side. Any other value counts as defeat for either side.
            mRewardValue.result = (data.win == 1) ? BattleResult.Victory : BattleResult.Defeat;
        }
        else
        {
            mOwnerUsers = new List<BattleTeamUserValue>(data.teamInfo.dfinfo);
            mEnemyUsers = new List<BattleTeamUserValue>(data.teamInfo.akinfo);
            mRewardValue.result = (data.win == 2) ? BattleResult.Victory : BattleResult.Defeat;
        }

        // 解析通道信息
        mChannels = new List<List<BattleTeamChannelValue>>();
        mChannels.Add(new List<BattleTeamChannelValue>());
        mChannels.Add(new List<BattleTeamChannelValue>());
        mChannels.Add(new List<BattleTeamChannelValue>());
        if (data.teamInfo.channelOne != null)
        {
            mChannels[0].AddRange(data.teamInfo.channelOne);
        }
        if (data.teamInfo.channelTwo != null)
        {
            mChannels[1].AddRange(data.teamInfo.channelTwo);
        }
        if (data.teamInfo.channelThree != null)
        {
            mChannels[2].AddRange(data.teamInfo.channelThree);
        }

        // 解析先手顺序
        mRounds = new List<BattleTeamRoundValue>();
        mRounds.AddRange(data.teamInfo.battleRoundInfo);

        mBackupCourse = new BattleCourseValue[3];
        mCourses = new List<List<BattleCourseValue>>();
        mOwnerCards = new List<List<BattleCardValue>>();
        mEnemyCards = new List<List<BattleCardValue>>();

        for (int i = 0; i < mChannels.Count; i++)
        {
            mCourses.Add(new List<BattleCourseValue>());
            mOwnerCards.Add(new List<BattleCardValue>());
            mEnemyCards.Add(new List<BattleCardValue>());

            for (int j = 0; j < mChannels[i].Count; j++)
            {
                BattleInfoValue battleInfo = mChannels[i][j].battleInfo;
                // Swapping the armies when the local player defends keeps mOwnerCards on the local
                // side, the same swap as for the users above.
                BattleCardValue[] akArmy = mIsAttacker ? battleInfo.akArmy : battleInfo.dfArmy;
                BattleCardValue[] dfArmy = mIsAttacker ? battleInfo.dfArmy : battleInfo.akArmy;
                // 解析战斗过程
                if (battleInfo.result != null)
                {
                    mCourses[i].AddRange(battleInfo.result);
                }
                // 解析上阵武将，插入NULL，表示这一场没有该通道
                if (akArmy != null)
                {
                    // All battles of a channel are joined into one queue. E.g. two battles where
                    // the first owner army is [A, B] and the second is null give [A, B, null], and
                    // GetCard hands them out in that order.
                    mOwnerCards[i].AddRange(akArmy);
                }
                else
                {
                    mOwnerCards[i].Add(null);
                }

                if (dfArmy != null)
                {
                    mEnemyCards[i].AddRange(dfArmy);
                }
                else
                {
                    mEnemyCards[i].Add(null);
                }

                // 如果本场有离场角色，就插入一个排出离场标示的动作
                if (mChannels[i][j].action == 3)
                {
                    BattleCourseValue killCmd = new BattleCourseValue();
                    killCmd.action = -1;
                    killCmd.be_killer_update = new BattleActionValue[0];
                    killCmd.killer_update = new BattleActionValue[0];
                    mCourses[i].Add(killCmd);
                }
            }
        }
    }

    public BattleTeamRewardValue RewardValue { get { return mRewardValue; } }

    public BattleSceneValue SceneValue { get { return mSceneValue; } }

    public List<BattleTeamRoundValue> Rounds { get { return mRounds; } }

    public BattleTeamType Type { get { return mType; } }

    /// <summary>
    /// Returns the first raw reward with bid 9 and an id from 99913 to 99919, or null. These are
    /// the entries BattleTeamRewardValue.AddReward leaves out of the finish panel list. Needs
    /// ParseBattleData to have run, since mRewards is null before that and after Clear.
    /// </summary>
    public ResourceValue GetDragon()
    {
        for (int i = 0; i < mRewards.Count; ++i)
        {
            if (mRewards[i].bid != 9)
            {
                continue;
            }
            if (mRewards[i].id >= 99913 && mRewards[i].id <= 99919)
            {
                return mRewards[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Removes and returns the front card of the channel's queue for that side. Returns null when
    /// nothing is parsed, the channel is out of range or the queue is empty. A null can also be the
    /// placeholder for a battle with no army on that side.
    /// </summary>
    public BattleCardValue GetCard(int channel, BattleDirection dir)
    {
        List<List<BattleCardValue>> cards = (dir == BattleDirection.Owner) ? mOwnerCards : mEnemyCards;
        if (cards == null)
        {
            return null;
        }
        if (channel >= cards.Count)
        {
            return null;
        }
        if (cards[channel].Count == 0)
        {
            return null;
        }
        BattleCardValue card = cards[channel][0];
        cards[channel].RemoveAt(0);
        return card;
    }
    public BattleTeamUserValue GetUser(string userid, BattleDirection dir)
    {
        List<BattleTeamUserValue> users = (dir == BattleDirection.Owner) ? mOwnerUsers : mEnemyUsers;
        for (int i = 0; i < users.Count; ++i)
        {
            if (users[i].userid == userid)
            {
                return users[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the index in mRounds of the first round whose first two users are the given pair, in
    /// either order. Rounds with fewer than two users are skipped, and 99 means no match.
    /// </summary>
    public int GetBattleOrder(string userid1, string userid2)
    {
        for (int i = 0; i < mRounds.Count; ++i)
        {
            if (mRounds[i].userinfo.Length < 2)
            {
                continue;
            }
            bool group1 = (mRounds[i].userinfo[0].userid == userid1) && (mRounds[i].userinfo[1].userid == userid2);
            bool group2 = (mRounds[i].userinfo[0].userid == userid2) && (mRounds[i].userinfo[1].userid == userid1);
            if (group1 || group2)
            {
                return i;
            }
        }
        return 99;
    }
    /// <summary>
    /// Any id that is in neither list falls back to Enemy.
    /// </summary>
    public BattleDirection GetDirection(string userid)
    {
        for (int i = 0; i < mOwnerUsers.Count; ++i)
        {
            if (mOwnerUsers[i].userid == userid)
            {
                return BattleDirection.Owner;
            }
        }
        for (int i = 0; i < mEnemyUsers.Count; ++i)
        {
            if (mEnemyUsers[i].userid == userid)
            {
                return BattleDirection.Enemy;
            }
        }
        return BattleDirection.Enemy;
    }
    /// <summary>
    /// Looks in the backup slot first and clears it as it returns it. Otherwise it takes and
    /// removes the front of the channel's course queue. Returns null when the channel is past the
    /// three slots or the queue is exhausted.
    /// </summary>
    public BattleCourseValue GetNextCourse(int channel)
    {
        BattleCourseValue value = null;
        if (channel >= mBackupCourse.Length)
        {
            return value;
        }
        if (mBackupCourse[channel] != null)
        {
            value = mBackupCourse[channel];
            mBackupCourse[channel] = null;
            return value;
        }
        if (channel >= mCourses.Count)
        {
            return value;
        }
        if (mCourses[channel].Count == 0)
        {
            return value;
        }
        value = mCourses[channel][0];
        mCourses[channel].RemoveAt(0);
        return value;
    }
    /// <summary>
    /// Lets playback hold one course back for the next GetNextCourse call on that channel. A second
    /// call before then overwrites the slot, and channels past the three slots are ignored.
    /// </summary>
    public void AddBackupCourse(int channel, BattleCourseValue value)
    {
        if (channel >= mBackupCourse.Length)
        {
            return;
        }
        mBackupCourse[channel] = value;
    }
    /// <summary>
    /// The scene and type are set before sending so they are already in place when BattleCallback
    /// opens the module. The args are sent as they are on protocol 9/38.
    /// </summary>
    public void StartDragonBattle(ASObject args)
    {
        mSceneValue = new BattleSceneValue();
        mSceneValue.music = "fight_bg1";
        mSceneValue.name = "shituoling";

        mType = BattleTeamType.Dragon;

        mSocketManager.PushMessage(9, 38, args);
    }
    /// <summary>
    /// Asks for a stored battle by key on protocol 20/2. The reply is parsed by the same
    /// BattleCallback.
    /// </summary>
    public void StartReportBattle(string key)
    {
        mSceneValue = new BattleSceneValue();
        mSceneValue.music = "fight_bg1";
        mSceneValue.name = "shituoling";

        mType = BattleTeamType.Dungeon;

        ASObject request = new ASObject();
        request["battle_key"] = key;
        mSocketManager.PushMessage(20, 2, request);
    }
    /// <summary>
    /// Drops the parsed data, while the scene value and battle type stay set. GetCard then returns
    /// null, and the methods that walk the lists need a new parse first.
    /// </summary>
    public void Clear()
    {
        mOwnerUsers = null;
        mOwnerCards = null;
        mEnemyUsers = null;
        mEnemyCards = null;

        mChannels = null;
        mCourses = null;
        mRounds = null;
        mRewards = null;
        mBackupCourse = null;

        mRewardValue = null;
    }
}
