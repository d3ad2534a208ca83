using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The faction's Dragonlord screen: the dragon (its figure, "HP", "ColdTime" and its best reward
/// "best") from DragonBossBattleModel's boss info; "SummonBtn", "InspireBtn", "AttackBtn",
/// "ClearBtn" (the attack cool-down) and "AutoBtn" (auto-attack on or off) send the model's
/// requests and "Status" tells their result; "TopTenBtn" lists the damage ranking ("topTen"),
/// "HelpBtn" and "RewardBtn" open the help and the reward tiers; the fight's end shows "finish".
/// </summary>
public class DragonBossBattleController : Controller
{
    public DragonBossBattleHelp help;
    public DragonBossBattleReward reward;
    public DragonBossBattleMaxCanvas best;
    public DragonBossBattleTopTenController topTen;
    public BattleBossFinishController finish;

    private DragonBossBattleModel mModel;
    private DragonBossBattleVO mBoss = new DragonBossBattleVO();
    private DragonBossBattleItemRenderer mDragon;
    private UILabel mStatus;

    protected override void Start()
    {
        help.gameObject.SetActive(false);
        reward.gameObject.SetActive(false);
        topTen.gameObject.SetActive(false);
        finish.gameObject.SetActive(false);
        finish.eventHandler = (type, data) => finish.gameObject.SetActive(false);
        mStatus = UnityHelper.GetLabel(transform, "Status");

        mModel = ModelManager.GetModel<DragonBossBattleModel>();
        Button("SummonBtn", () => mModel.DoCallDragonRequest(new ASObject { { "boss_id", mBoss.boss_id } }));
        Button("InspireBtn", () => mModel.DoFamilyInspirProcRequest(new ASObject { { "type", 1 } }));
        Button("AttackBtn", mModel.DoBeginFamilyDragonFightRequest);
        Button("ClearBtn", mModel.DoFamilyDragonDecColdRequest);
        Button("AutoBtn", () =>
        {
            if (mBoss.auto == 1)
            {
                mModel.DoStopDragonAutoAttackRequest();
            }
            else
            {
                mModel.DoFamilyDragonAutoAttackRequest();
            }
        });
        Button("TopTenBtn", mModel.DoGetDragonTopTenRequest);
        Button("HelpBtn", () => help.gameObject.SetActive(true));
        Button("RewardBtn", () => reward.gameObject.SetActive(true));

        mModel.AddObserver("GetFamilyBossInfoResule", OnBossInfo);
        mModel.AddObserver("CallDragonResule", OnSummon);
        mModel.AddObserver("FamilyInspirProcResule", OnInspire);
        mModel.AddObserver("FamilyDragonDecColdResule", OnClearCold);
        mModel.AddObserver("FamilyDragonAutoAttackResult", OnAutoAttack);
        mModel.AddObserver("StopDragonAutoAttackResult", OnStopAutoAttack);
        mModel.AddObserver("GetDragonTopTenResule", OnTopTen);
        mModel.AddObserver("getBossHP", OnBossHP);
        mModel.AddObserver("getDragonBossFinish", OnFinish);
        mModel.DoGetFamilyBossInfoRequest();
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("GetFamilyBossInfoResule", OnBossInfo);
            mModel.RemoveObserver("CallDragonResule", OnSummon);
            mModel.RemoveObserver("FamilyInspirProcResule", OnInspire);
            mModel.RemoveObserver("FamilyDragonDecColdResule", OnClearCold);
            mModel.RemoveObserver("FamilyDragonAutoAttackResult", OnAutoAttack);
            mModel.RemoveObserver("StopDragonAutoAttackResult", OnStopAutoAttack);
            mModel.RemoveObserver("GetDragonTopTenResule", OnTopTen);
            mModel.RemoveObserver("getBossHP", OnBossHP);
            mModel.RemoveObserver("getDragonBossFinish", OnFinish);
        }
    }

    private void Button(string path, EventDelegate.Callback onClick)
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, path).onClick, onClick);
    }

    private void ShowBoss()
    {
        XmlBoss boss = XmlModel.Get<XmlBoss>(mBoss.boss_id);
        if (mDragon == null)
        {
            mDragon = NGUITools.AddChild(gameObject, Load("DragonBossBattleItemRenderer")).GetComponent<DragonBossBattleItemRenderer>();
        }
        mDragon.Data = boss;
        best.Data = boss;
        UnityHelper.GetLabel(transform, "HP").text = mBoss.hp + "/" + mBoss.max_hp;
        UnityHelper.GetLabel(transform, "ColdTime").text = mBoss.coldtime + "s";
        UnityHelper.GetLabel(transform, "AutoBtn/Label").text = (mBoss.auto == 1) ? "Stop auto-attack" : "Auto-attack";
    }

    private void OnBossInfo(object data)
    {
        mBoss = (DragonBossBattleVO)data;
        ShowBoss();
    }

    private void OnSummon(object data)
    {
        mStatus.text = "The Dragonlord has been summoned.";
    }

    private void OnInspire(object data)
    {
        ASObject result = (ASObject)data;
        mBoss.coldtime = (int)result["coldtime"];
        mStatus.text = ((int)result["suc_flag"] == 1) ? "Inspire succeeded." : "Inspire failed.";
        ShowBoss();
    }

    private void OnClearCold(object data)
    {
        mBoss.coldtime = 0;
        mStatus.text = "Attack cool-down cleared.";
        ShowBoss();
    }

    private void OnAutoAttack(object data)
    {
        mBoss.auto = 1;
        mStatus.text = "Auto-attack is on.";
        ShowBoss();
    }

    private void OnStopAutoAttack(object data)
    {
        mBoss.auto = 0;
        mStatus.text = "Auto-attack is off.";
        ShowBoss();
    }

    private void OnTopTen(object data)
    {
        List<string> rows = new List<string>();
        foreach (BossBattleTopListVO row in (List<BossBattleTopListVO>)data)
        {
            rows.Add(row.rank + ". " + row.nickname + "  " + row.damage);
        }
        topTen.Show("Top 10 damage to the Dragonlord", rows);
    }

    private void OnBossHP(object data)
    {
        mBoss.hp = (int)((ASObject)data)["hp"];
        ShowBoss();
    }

    private void OnFinish(object data)
    {
        BossBattleNormalRewardVO value = (BossBattleNormalRewardVO)data;
        BattleRewardValue rewardValue = new BattleRewardValue();
        rewardValue.damage = value.damage;
        rewardValue.prestige = value.prestige;
        finish.gameObject.SetActive(true);
        finish.Data = rewardValue;
    }
}
