using System.Collections.Generic;
using UnityEngine;

// Battle protocol. The server decides every fight; each reply below is a BattleFightValue
// {actionResult, win (1: the player's side won), luckyinfo (extra drops of a dungeon fight),
// heroes (the player's army, when the request carries none), enemies (the enemy waves, in order)}.
//   4,2  story dungeon fight  request {dungeon_id, npc_id, type_army}  (FubenMsgType.REQ_PROC_OF_FUBEN)
//   4,5  elite dungeon fight  request {elite_id}                       (FubenMsgType.REQ_PROC_OF_FUBEN_ELITE)
//   4,20 event dungeon fight  request {dungeon_id}                     (FubenMsgType.REQ_PROC_OF_ACTIVITY_FUBEN)
//   8,3  Demon Seal Tower fight request {floor}
//   9,42 dragon boss attack   request {}
//   20,1 report replay        request {battle_key}
//   20,3 guide battle         request {type} (BattleType.GuideOne or GuideTwo)
// A failed reply's msg is shown and "BattleError" sent. Otherwise Result is set and "BattleStart"
// sent, then "BattleFinish"; a guide battle shows the battle screen and sends "Initialized" instead,
// and the guide plays it on; a report's replay shows the battle screen, which sends "BattleFinish"
// once closed.
public class BattleModel : Model
{
    private const int MODULE = 20;
    private const int CMD_REPORT = 1;
    private const int CMD_GUIDE = 3;

    public bool IsGuide;
    public string NodeName;

    private SocketManager mSocketManager;
    private BattleResult mResult;
    private bool mIsBattle;
    private bool mGuide;
    private bool mReplay;
    private List<BattleArmyValue> mOwnerArmy = new List<BattleArmyValue>();
    private List<BattleArmyValue>[] mEnemyArmies = new List<BattleArmyValue>[0];
    private int mEnemyIndex;

    public BattleModel()
    {
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterProtocol((int)MessageType.FUBEN_MODEL, (int)FubenMsgType.REQ_PROC_OF_FUBEN, typeof(BattleFightValue));
        mSocketManager.RegisterProtocol((int)MessageType.FUBEN_MODEL, (int)FubenMsgType.REQ_PROC_OF_FUBEN_ELITE, typeof(BattleFightValue));
        mSocketManager.RegisterProtocol((int)MessageType.FUBEN_MODEL, (int)FubenMsgType.REQ_PROC_OF_ACTIVITY_FUBEN, typeof(BattleFightValue));
        mSocketManager.RegisterProtocol(8, 3, typeof(BattleFightValue));
        mSocketManager.RegisterProtocol(9, 42, typeof(BattleFightValue));
        mSocketManager.RegisterProtocol(MODULE, CMD_REPORT, typeof(BattleFightValue));
        mSocketManager.RegisterProtocol(MODULE, CMD_GUIDE, typeof(BattleFightValue));

        AddObserver("BattleFinish", OnBattleFinish);
    }

    public BattleResult Result { get { return mResult; } }

    public bool IsBattle { get { return mIsBattle; } }

    public void StartBattle(object value)
    {
        ASObject request = new ASObject();
        if (value is BattleDungeonValue)
        {
            BattleDungeonValue dungeon = (BattleDungeonValue)value;
            request["dungeon_id"] = dungeon.dungeonID;
            request["npc_id"] = dungeon.npcID;
            request["type_army"] = dungeon.armyType;
            mOwnerArmy = dungeon.heroes;
            Fight((int)MessageType.FUBEN_MODEL, (int)FubenMsgType.REQ_PROC_OF_FUBEN, request, false);
        }
        else if (value is BattleEliteValue)
        {
            BattleEliteValue elite = (BattleEliteValue)value;
            request["elite_id"] = elite.eliteID;
            mOwnerArmy = elite.heroes;
            Fight((int)MessageType.FUBEN_MODEL, (int)FubenMsgType.REQ_PROC_OF_FUBEN_ELITE, request, false);
        }
        else if (value is BattleActivityDungeonValue)
        {
            BattleActivityDungeonValue activity = (BattleActivityDungeonValue)value;
            request["dungeon_id"] = activity.dungeonID;
            mOwnerArmy = activity.heroes;
            Fight((int)MessageType.FUBEN_MODEL, (int)FubenMsgType.REQ_PROC_OF_ACTIVITY_FUBEN, request, false);
        }
        else if (value is BattleTowerValue)
        {
            request["floor"] = ((BattleTowerValue)value).floor;
            Fight(8, 3, request, false);
        }
    }

    public void StartDragonBattle()
    {
        Fight(9, 42, new ASObject(), false);
    }

    public void StartReportBattle(string key)
    {
        ASObject request = new ASObject();
        request["battle_key"] = key;
        Fight(MODULE, CMD_REPORT, request, false);
    }

    public void StartGuideOneBattle()
    {
        StartGuideBattle(BattleType.GuideOne);
    }

    public void StartGuideTwoBattle()
    {
        StartGuideBattle(BattleType.GuideTwo);
    }

    public List<BattleArmyValue> GetOwnerArmy()
    {
        return mOwnerArmy;
    }

    // Each call moves on to the next enemy wave; an empty list once the waves are used up.
    public List<BattleArmyValue> GetNextEnemyArmy()
    {
        if (mEnemyIndex >= mEnemyArmies.Length)
        {
            return new List<BattleArmyValue>();
        }
        return mEnemyArmies[mEnemyIndex++];
    }

    // Plays the current round of a guide battle; its outcome came with the server's reply.
    public void DoBattle()
    {
        NotifyAnObserver("CourseFinish");
    }

    public void DoGuideBattle(int round)
    {
        DoBattle();
    }

    private void StartGuideBattle(BattleType type)
    {
        ASObject request = new ASObject();
        request["type"] = (int)type;
        Fight(MODULE, CMD_GUIDE, request, true);
    }

    private void Fight(int module, int command, ASObject request, bool guide)
    {
        mGuide = guide || IsGuide;
        IsGuide = false;
        mReplay = module == MODULE && command == CMD_REPORT;
        mIsBattle = true;
        // Registered anew so that it runs after the other handlers of this reply (the dungeon
        // keeps the extra drops), which then see BattleFinish with the reply already taken.
        mSocketManager.RemoveCallback(module, command, FightCallback);
        mSocketManager.RegisterCallback(module, command, FightCallback);
        mSocketManager.PushMessage(module, command, request);
    }

    private void FightCallback(ASObject response, ASObject request)
    {
        BattleFightValue value = response["data"] as BattleFightValue;
        if (!ActionResult.Check(value.actionResult, true))
        {
            mIsBattle = false;
            NotifyAnObserver("BattleError", value);
            return;
        }
        mResult = (value.win == 1) ? BattleResult.Victory : BattleResult.Defeat;
        if (value.heroes != null)
        {
            mOwnerArmy = value.heroes;
        }
        mEnemyArmies = value.enemies;
        if (mEnemyArmies == null)
        {
            mEnemyArmies = new List<BattleArmyValue>[0];
        }
        mEnemyIndex = 0;

        NotifyAnObserver("BattleStart", value);
        if (mGuide)
        {
            // The guide plays it on the battle screen.
            ModuleManager.Show("Battle");
            NotifyAnObserver("Initialized", value);
            return;
        }
        if (mReplay)
        {
            GameObject back = ModuleManager.Current;
            ModuleManager.Show("Battle", null, false).GetComponent<BattleController>().Replay(back);
            return;
        }
        NotifyAnObserver("BattleFinish", value);
    }

    private void OnBattleFinish(object data)
    {
        mIsBattle = false;
    }
}
