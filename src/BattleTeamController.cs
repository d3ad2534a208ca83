/*
 * Replays a finished team battle held by BattleTeamModel. Start points the finish panel's events
 * at OnFinish and starts the Play coroutine, which walks the model's rounds in order. Each round
 * sets the two heads, lays out up to six hero cards, waits a second, plays out the losing side and
 * refreshes the report with the rounds played so far. After the last round the finish panel
 * appears with the model's reward, and OnFinish either lists every round or closes the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team battle screen: each duel in turn on the three lanes, then the finish panel ("Report"
/// lists the duels, "Confirm" shows a won dragon ball and closes).
/// </summary>
public class BattleTeamController : Controller
{
    public BattleTeamSceneController scene;
    public UIBattleTeamHeadRender ownerHead;
    public UIBattleTeamHeadRender enemyHead;
    public BattleTeamNormalFinishController finish;

    private BattleTeamModel mModel;
    private UIBattleTeamReport mReport;

    protected override void Start()
    {
        mModel = ModelManager.GetModel<BattleTeamModel>();
        finish.gameObject.SetActive(false);
        finish.eventHandler = OnFinish;
        scene.Data = mModel.SceneValue;
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        // Grows by one round per pass, so the report shows only the duels already played.
        ListCollection played = new ListCollection();
        foreach (BattleTeamRoundValue round in mModel.Rounds)
        {
            BattleTeamUserValue attacker = round.userinfo[0];
            BattleTeamUserValue defender = round.userinfo[1];
            bool ownerAttacks = mModel.GetDirection(attacker.userid) == BattleDirection.Owner;
            BattleTeamUserValue owner = ownerAttacks ? attacker : defender;
            BattleTeamUserValue enemy = ownerAttacks ? defender : attacker;
            ownerHead.Data = owner;
            enemyHead.Data = enemy;

            List<UIBattleTeamHeroRender> cards = new List<UIBattleTeamHeroRender>();
            for (int lane = 0; lane < 3; lane++)
            {
                AddCard(cards, lane, BattleDirection.Owner, owner.nickName);
                AddCard(cards, lane, BattleDirection.Enemy, enemy.nickName);
            }
            yield return new WaitForSeconds(1f);

            // winSide 1 means the attacker won. If the owner attacks and winSide is 1, true ==
            // true, so the enemy cards lose. If the owner attacks and winSide is 2, false == true
            // is false, so the owner cards lose.
            BattleDirection loser = ((round.winSide == 1) == ownerAttacks) ? BattleDirection.Enemy : BattleDirection.Owner;
            // Losing cards play MoveToDead, and the winning side's cards are destroyed at once.
            foreach (UIBattleTeamHeroRender card in cards)
            {
                if (card.Direction == loser)
                {
                    card.MoveToDead();
                }
                else
                {
                    Destroy(card.gameObject);
                }
            }
            played.Add(round);
            ShowReport(played);
            yield return new WaitForSeconds(0.5f);
        }
        finish.gameObject.SetActive(true);
        finish.Data = mModel.RewardValue;
    }

    private void AddCard(List<UIBattleTeamHeroRender> cards, int lane, BattleDirection dir, string nickname)
    {
        BattleCardValue value = mModel.GetCard(lane, dir);
        // A lane with no card for that side is skipped, so a round may show fewer than six cards.
        if (value == null)
        {
            return;
        }
        UIBattleTeamHeroRender card = NGUITools.AddChild(gameObject, Load("BattleTeamHeroRender")).GetComponent<UIBattleTeamHeroRender>();
        card.Nickname = nickname;
        card.Direction = dir;
        card.Channel = lane;
        card.Data = value;
        card.MoveToChannel(lane);
        cards.Add(card);
    }

    private void ShowReport(ListCollection rounds)
    {
        // The report is made once and reused; later calls only replace its list.
        if (mReport == null)
        {
            mReport = NGUITools.AddChild(gameObject, Load("BattleTeamReport")).GetComponent<UIBattleTeamReport>();
        }
        mReport.Data = rounds;
    }

    private void OnFinish(string type, object data)
    {
        if (type == "FinishReport")
        {
            ShowReport(new ListCollection(mModel.Rounds));
            return;
        }
        // The dragon reward is read before mModel.Clear() runs. Any event type other than
        // FinishReport closes the screen.
        ResourceValue dragon = mModel.GetDragon();
        if (dragon != null)
        {
            GameObject popup = Object.Instantiate(Load("BattleTeamDragonReward")) as GameObject;
            popup.GetComponent<UIBattleTeamDragonReward>().Data = dragon;
            PopupManager.AddPopup(popup, true, true);
        }
        mModel.Clear();
        ModuleManager.Hide(gameObject, true);
    }
}
