using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle screen ("Battle") of a BattleModel fight: the backdrop ("Battleground/Scene") and
/// the cards of each side ("Battleground/Owner", "Battleground/Enemy", one "Card" + pos each, the
/// hero's half-length image). The entry effect of a card (type) has no art here. MoveToNext tells
/// BattleModel "MoveFinish"; the reward panel tells it "ShowReward", and "BattleFinish" once
/// confirmed, which closes the screen.
/// </summary>
public class BattleController : Controller
{
    private BattleModel mModel;

    // Awake: the guide plays the battle on as soon as the screen is shown, before Start.
    private void Awake()
    {
        mModel = ModelManager.GetModel<BattleModel>();
    }

    private Transform Side(BattleDirection dir)
    {
        return UnityHelper.GetObject(transform, (dir == BattleDirection.Owner) ? "Battleground/Owner" : "Battleground/Enemy").transform;
    }

    public void CreateCard(BattleArmyValue value, BattleDirection dir, int type)
    {
        GameObject card = NGUITools.AddChild(Side(dir).gameObject, Load("Card"));
        card.name = "Card" + value.pos;
        card.AddComponent<UIHeroHalfBodyRender>().Data = XmlModel.Get<XmlHero>(value.hero_id);
    }

    public void CreateEffectCard(BattleArmyValue value, BattleDirection dir)
    {
        CreateCard(value, dir, 2);
    }

    public void CreateListCard(List<BattleArmyValue> list, BattleDirection dir)
    {
        foreach (BattleArmyValue value in list)
        {
            CreateCard(value, dir, 0);
        }
    }

    public void CreateListEffectCard(List<BattleArmyValue> list, BattleDirection dir)
    {
        foreach (BattleArmyValue value in list)
        {
            CreateEffectCard(value, dir);
        }
    }

    public void RemoveCard(int pos, BattleDirection dir)
    {
        Transform card = Side(dir).Find("Card" + pos);
        if (card != null)
        {
            NGUITools.Destroy(card.gameObject);
        }
    }

    public void RemoveAllEnemy()
    {
        RemoveAll(BattleDirection.Enemy);
    }

    private void RemoveAll(BattleDirection dir)
    {
        Transform side = Side(dir);
        for (int i = side.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(side.GetChild(i).gameObject);
        }
    }

    public void MoveToNext()
    {
        mModel.NotifyAnObserver("MoveFinish");
    }

    public void FinishBattle(bool showReward)
    {
        RemoveAll(BattleDirection.Enemy);
        RemoveAll(BattleDirection.Owner);
        if (showReward)
        {
            ShowReward();
        }
    }

    public void ShowReward()
    {
        BattleTeamNormalFinishController panel = NGUITools.AddChild(gameObject, AssetManager.LoadAtModule("BattleTeamNormalFinish", "BattleTeam")).GetComponent<BattleTeamNormalFinishController>();
        BattleRewardValue reward = new BattleRewardValue();
        reward.result = mModel.Result;
        panel.Data = reward;
        panel.eventHandler = (type, data) =>
        {
            mModel.NotifyAnObserver("BattleFinish");
            ModuleManager.Hide(gameObject, true);
        };
        mModel.NotifyAnObserver("ShowReward");
    }
}
