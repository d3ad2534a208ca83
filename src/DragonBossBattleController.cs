/*
 * Start hides the four sub-panels, wires each button either to a handler here or straight to a
 * DragonBossBattleModel request, subscribes to the model's notifications and asks for the boss
 * info; OnDestroy drops those subscriptions. Boss info shows or hides the dragon figure and best
 * reward and picks which auto button shows, the auto replies flip those buttons, the top ten
 * becomes text rows and the fight's end opens finish. Summon and Reward share the reward panel;
 * only after Summon does a tap on a dragon send a summon request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The faction's Dragonlord screen: the summoned dragon's figure and best reward ("best"), the buttons
// of DragonBossBattleModel's requests, and its ranking ("topTen"), help, reward tiers and fight's end ("finish").
public class DragonBossBattleController : Controller
{
    public DragonBossBattleHelp help;
    public DragonBossBattleReward reward;
    public DragonBossBattleMaxCanvas best;
    public DragonBossBattleTopTenController topTen;
    public BattleBossFinishController finish;

    private DragonBossBattleModel mModel;
    private DragonBossBattleItemRenderer mDragon;

    protected override void Start()
    {
        help.gameObject.SetActive(false);
        reward.gameObject.SetActive(false);
        topTen.gameObject.SetActive(false);
        finish.gameObject.SetActive(false);
        // finish reports its confirm through eventHandler, and OnFinishConfirm hides it again.
        finish.eventHandler = OnFinishConfirm;

        mModel = ModelManager.GetModel<DragonBossBattleModel>();
        Button("SummonBtn", OnClickSummon);
        Button("InspireBtn1", OnClickInspireOne);
        Button("InspireBtn2", OnClickInspireTwo);
        // These buttons call model requests with no arguments; of their replies, only auto,
        // stop-auto and the top ten have observers here.
        Button("AttackBtn", mModel.DoBeginFamilyDragonFightRequest);
        Button("ClearBtn", mModel.DoFamilyDragonDecColdRequest);
        Button("AutoBtn", mModel.DoFamilyDragonAutoAttackRequest);
        Button("StopAutoBtn", mModel.DoStopDragonAutoAttackRequest);
        Button("TopTenBtn", mModel.DoGetDragonTopTenRequest);
        Button("HelpBtn", OnClickHelp);
        Button("RewardBtn", OnClickReward);

        mModel.AddObserver("GetFamilyBossInfoResule", OnBossInfo);
        mModel.AddObserver("FamilyDragonAutoAttackResult", OnAutoAttack);
        mModel.AddObserver("StopDragonAutoAttackResult", OnStopAutoAttack);
        mModel.AddObserver("GetDragonTopTenResule", OnTopTen);
        mModel.AddObserver("getDragonBossFinish", OnFinish);
        // Asked only after the observers are in place, so the reply reaches OnBossInfo.
        mModel.DoGetFamilyBossInfoRequest();
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("GetFamilyBossInfoResule", OnBossInfo);
            mModel.RemoveObserver("FamilyDragonAutoAttackResult", OnAutoAttack);
            mModel.RemoveObserver("StopDragonAutoAttackResult", OnStopAutoAttack);
            mModel.RemoveObserver("GetDragonTopTenResule", OnTopTen);
            mModel.RemoveObserver("getDragonBossFinish", OnFinish);
        }
    }

    private void Button(string path, EventDelegate.Callback onClick)
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, path).onClick, onClick);
    }

    private void OnClickSummon()
    {
        reward.gameObject.SetActive(true);
        StartCoroutine(ListenToDragons(OnChooseDragon));
    }

    private void OnClickReward()
    {
        reward.gameObject.SetActive(true);
        // A null handler clears any tap handler an earlier Summon set, so this opening only shows
        // the tiers.
        StartCoroutine(ListenToDragons(null));
    }

    // The reward view lists every dragon, once it has started; opened by Summon, a tap on one summons it.
    private IEnumerator ListenToDragons(UIEventListener.VoidDelegate onClick)
    {
        yield return null;
        foreach (DragonBossBattleRewardItemRenderer row in reward.GetComponentsInChildren<DragonBossBattleRewardItemRenderer>())
        {
            // Each row's handler is replaced, so the last opener of the panel decides what a tap
            // does.
            UIEventListener.Get(row.gameObject).onClick = onClick;
        }
    }

    private void OnChooseDragon(GameObject go)
    {
        ASObject request = new ASObject();
        // The row's Data is an XmlBoss; its id is sent as boss_id.
        request["boss_id"] = ((XmlBoss)go.GetComponent<DragonBossBattleRewardItemRenderer>().Data).id;
        mModel.DoCallDragonRequest(request);
        reward.gameObject.SetActive(false);
    }

    private void OnClickInspireOne()
    {
        Inspire(1);
    }

    private void OnClickInspireTwo()
    {
        Inspire(2);
    }

    private void Inspire(int type)
    {
        ASObject request = new ASObject();
        // 1 or 2, from the two inspire buttons, is sent as is.
        request["type"] = type;
        mModel.DoFamilyInspirProcRequest(request);
    }

    private void OnClickHelp()
    {
        help.gameObject.SetActive(true);
    }

    private void OnBossInfo(object data)
    {
        DragonBossBattleVO value = (DragonBossBattleVO)data;
        XmlBoss boss = XmlModel.Get<XmlBoss>(value.boss_id);
        // When no XmlBoss row comes back for boss_id, both the best panel and any dragon figure
        // are hidden.
        best.gameObject.SetActive(boss != null);
        if (mDragon != null)
        {
            mDragon.gameObject.SetActive(boss != null);
        }
        if (boss != null)
        {
            if (mDragon == null)
            {
                // The figure is created once, on the first boss info that has a dragon, and reused
                // afterwards.
                mDragon = NGUITools.AddChild(gameObject, Load("DragonBossBattleItemRenderer")).GetComponent<DragonBossBattleItemRenderer>();
            }
            mDragon.Data = boss;
            best.Data = boss;
        }
        // auto 1 shows StopAutoBtn; any other value shows AutoBtn.
        ShowAuto(value.auto == 1);
    }

    private void ShowAuto(bool auto)
    {
        UnityHelper.GetObject(transform, "AutoBtn").SetActive(!auto);
        UnityHelper.GetObject(transform, "StopAutoBtn").SetActive(auto);
    }

    private void OnAutoAttack(object data)
    {
        ShowAuto(true);
    }

    private void OnStopAutoAttack(object data)
    {
        ShowAuto(false);
    }

    private void OnTopTen(object data)
    {
        List<string> rows = new List<string>();
        foreach (BossBattleTopListVO row in (List<BossBattleTopListVO>)data)
        {
            // For example, rank 1, nickname X and damage 52000 give "1. X  52000".
            rows.Add(row.rank + ". " + row.nickname + "  " + row.damage);
        }
        topTen.Show("Top 10 damage to the Dragonlord", rows);
    }

    private void OnFinish(object data)
    {
        BossBattleNormalRewardVO value = (BossBattleNormalRewardVO)data;
        // Only damage and prestige are copied into the value finish displays.
        BattleRewardValue rewardValue = new BattleRewardValue();
        rewardValue.damage = value.damage;
        rewardValue.prestige = value.prestige;
        finish.gameObject.SetActive(true);
        finish.Data = rewardValue;
    }

    private void OnFinishConfirm(string type, object data)
    {
        // Confirm only hides finish; nothing is asked of the model again.
        finish.gameObject.SetActive(false);
    }
}
