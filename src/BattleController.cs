/*
 * Builds one card object per army unit under the side's container, named "Card" plus its pos, and
 * RemoveCard finds it again by that name. Each card shows the XmlHero of the unit's hero_id.
 * BattleModel, fetched in Awake, supplies the armies and the result and receives the
 * notifications: "MoveFinish" from MoveToNext, "ShowReward" when the panel opens, "BattleFinish"
 * when it closes. Replay hides the screen it opened over and, on close, shows it again by name.
 */
using System.Collections.Generic;
using UnityEngine;

// The battle screen of a guide battle or a report's replay: the cards of each side under
// "Battleground/Owner" and "Battleground/Enemy", then the result panel, whose confirm closes it.
public class BattleController : Controller
{
    private BattleModel mModel;
    private GameObject mBack;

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
        // Names follow the position, so pos 3 gives "Card3"; RemoveCard and the positions in later
        // steps depend on this.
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
        // Counts down from the last child so each index stays valid however the destroy takes
        // effect.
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
        panel.eventHandler = OnRewardClose;
        mModel.NotifyAnObserver("ShowReward");
    }

    // A report's replay: both armies and the result, over the screen it came from, hidden until closing shows it again.
    public void Replay(GameObject back)
    {
        mBack = back;
        if (mBack != null)
        {
            mBack.SetActive(false);
        }
        CreateListCard(mModel.GetOwnerArmy(), BattleDirection.Owner);
        // Takes the next wave; the reply handler reset the index just before, so a replay shows
        // the first enemy wave.
        CreateListCard(mModel.GetNextEnemyArmy(), BattleDirection.Enemy);
        ShowReward();
    }

    private void OnRewardClose(string type, object data)
    {
        // Observers hear BattleFinish before the screen is hidden; BattleModel clears its battle
        // flag on it.
        mModel.NotifyAnObserver("BattleFinish");
        ModuleManager.Hide(gameObject, true);
        if (mBack != null)
        {
            // The earlier screen is shown again through its GameObject name.
            ModuleManager.Show(mBack.name);
        }
    }
}
