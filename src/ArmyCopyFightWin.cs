/*
 * Shows the result screen after a team dungeon battle, then hands off to a reward popup.
 * CommitData fills the round list from a BattleTeamFightValue and picks the victory or defeat
 * title, and InitTitle loads the matching atlas, effect and sound. When Confirm is pressed,
 * OnConfirm hides this window and builds a BattleRewardValue from the same data. It then either
 * opens the reward popup or, on a defeat that earned nothing, finishes at once. OnRewardFinish
 * then raises a refresh event to the owner and destroys the effect and popup objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmyCopyFightWin : UIItemRenderer {
    //光效
    private GameObject mLight;
    private UISprite mTitle;
    
	//列表
	private UIListContent mListContent;
	//确定按钮
	private UIButton mConfirmBtn;
	//胜利特效
	GameObject mHouEff = null;
    //奖励领取弹出
    GameObject mRewardPop = null;

    List<GameObject> mGos;

    protected override void Start()
    {
        mTitle = UnityHelper.GetSprite(transform, "ArmyCopyFightBg/Title");
        mLight = UnityHelper.GetObject(transform, "ArmyCopyFightBg/Light");
        
        mListContent = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
        // Each battle round row is drawn with this prefab from the ArmyGroup module.
        mListContent.ItemRenderer = AssetManager.LoadAtModule("ArmyCopyStandingsItemRenderer", "ArmyGroup");

        mConfirmBtn = UnityHelper.GetButton(transform, "Confirm");

        base.Start();
        EventDelegate.Add(mConfirmBtn.onClick, OnConfirm);
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            BattleTeamFightValue value = mData as BattleTeamFightValue;
            ListCollection lc = new ListCollection();
            for (int i = 0; i < value.teamInfo.battleRoundInfo.Length; i++)
            {
                CopyBattleTeamFightValue obj = new CopyBattleTeamFightValue();
                obj.Copy(value.teamInfo.battleRoundInfo[i]);
                // Rounds are numbered from 1 for display: battleRoundInfo[0] gets index 1, and
                // battleRoundInfo[2] gets index 3.
                obj.index = i + 1;
                lc.Add(obj);
            }
            mListContent.DataProvider = lc;
            // Only win == 1 counts as a victory; any other value, including 0, shows the defeat
            // title.
            if (value.win == 1)
            {
                InitTitle(BattleResult.Victory);
            }
            else
            {
                InitTitle(BattleResult.Defeat);
            }

        }
    }

	/// <summary>
	/// 初始化标题特效，胜败、相应效果
	/// </summary>
	private void InitTitle(BattleResult result)
	{
		string effName = null;
		UIAtlas atlas = null;
		
		if (result == BattleResult.Victory)
		{
			atlas = AssetManager.Load<UIAtlas>(AssetURI.GetUIEffectsPath("BattleVictory"));
            // On victory a child Sprite under the title also shows the atlas frame "single"; on
            // defeat that child is left as it was.
            UISprite sp = UnityHelper.GetSprite(mTitle, "Sprite");
            sp.gameObject.SetActive(true);
            sp.atlas = atlas;
            sp.spriteName = "single";
            
			GameObject appear = AssetManager.Load(AssetURI.GetEffectPath("130123"));
			mHouEff = Instantiate(appear) as GameObject;
			mHouEff.transform.parent = mTitle.transform;
			mHouEff.transform.localScale = Vector3.one;
			mHouEff.transform.localPosition = new Vector3(-8.0f, -48.0f, 0.0f);

			mLight.SetActive(true);
			
			effName = "gamewon";

			// When the effect's animation ends, UIDelayCall waits 1 second and plays it again, so
			// the victory effect keeps looping until OnRewardFinish destroys mHouEff.
			UIAnimation animation = mHouEff.GetComponent<UIAnimation>();
            animation.depth = 3;
            animation.onFinished = delegate
            {
                UIDelayCall.Begin(mHouEff, 1.0f, animation.Play);
            };
		}
		else
		{
            mLight.SetActive(false);
			atlas = AssetManager.Load<UIAtlas>(AssetURI.GetUIEffectsPath("BattleDefeat"));
            effName = "gameover";
		}

		// Both branches end here: the title always takes the chosen atlas and the same sprite
		// name, and the sound key is gamewon or gameover.
		mTitle.atlas = atlas;
		mTitle.spriteName = "0000000";
		
		AudioManager.GetInstance().PlaySound(effName);
	}

    /// <summary>
    /// 点击确认按钮
    /// </summary>
    private void OnConfirm()
    {
        AudioManager.PlayButtonSound();
        // The result window is only deactivated, not destroyed, so OnRewardFinish can still run on
        // it when the popup reports back.
        gameObject.SetActive(false);

        //初始数据
        BattleTeamFightValue val = mData as BattleTeamFightValue;
        BattleRewardValue battleRewardValue = new BattleRewardValue();
        battleRewardValue.leftName = GlobalModel.GetUser().nickname;

        // The node name comes from the config entry for the team dungeon the model has open; if no
        // entry exists, node stays unset.
        int id = ModelManager.GetModel<ArmyGroupModel>().openTeamFubenID;
        XmlBpDungeon tid_v2 = XmlModel.Get<XmlBpDungeon>(id);
        if (tid_v2 != null)
        {
            battleRewardValue.node = tid_v2.name;
        }
        battleRewardValue.exp = val.getexp;
        battleRewardValue.silver = val.silver;
        battleRewardValue.soul = val.hero_soul;
        // rewards starts empty before AddReward, so the Count check below sees only what
        // rewardinfo added.
        battleRewardValue.rewards = new List<ResourceValue>();
        battleRewardValue.AddReward(val.rewardinfo);

        //领取奖励
        //失败领取奖励

        if (val.win == 1)
        {
            battleRewardValue.result = BattleResult.Victory;
        }
        else
        {
            // A defeat that earned no items, exp, silver or soul skips the popup and goes straight
            // to the finish step, as if the player had confirmed it.
            if (battleRewardValue.rewards.Count == 0 && battleRewardValue.exp == 0 && battleRewardValue.silver == 0 && battleRewardValue.soul == 0)
            {
                battleRewardValue.result = BattleResult.Defeat;
                OnRewardFinish("FinishConfirm", null);
                return;
            }
            battleRewardValue.result = BattleResult.Defeat;
        }

        GameObject mbai = AssetManager.LoadAtModule("BattleFamilyFinish", "ArmyGroup");
		mRewardPop = Instantiate(mbai) as GameObject;
        mRewardPop.AddComponent<UIFullWidthAdjustor>();

		// The popup is registered with PopupManager before its transform is reset to unit scale
		// and zero position.
		PopupManager.AddPopup(mRewardPop, true);

		mRewardPop.transform.localScale = Vector3.one;
		mRewardPop.transform.localPosition = Vector3.zero;
		
		UIItemRenderer mbair = mRewardPop.GetComponent<UIItemRenderer>();
		// The handler is set before Data, so the popup reports back through OnRewardFinish.
		mbair.eventHandler = OnRewardFinish;
		mbair.Data = battleRewardValue;
    }

    private void OnRewardFinish(string type, object arg)
    {
        // Only FinishConfirm ends the flow: the owner is asked to refresh the team dungeon window,
        // and the looping effect and the popup are destroyed.
        if (type == "FinishConfirm")
        {
            eventHandler(AppEvent.Refresh_copy_team_win);
            Destroy(mHouEff);
            Destroy(mRewardPop);
        }
    }

}
