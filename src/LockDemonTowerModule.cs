/*
 * Runs the tower floor screen. It shows the current floor's record from XmlTower, its rewards, its
 * sweep countdown and its reset cost, and it turns button presses into LockDemonTowerModel
 * requests or battles. Awake subscribes to the model's notifications. Start wires the buttons and
 * calls InitializeData, which either asks for the tower list or reuses cached data. The result
 * handlers only set mInvaliMapDate, and Update then rebuilds the display through CommitData on the
 * next frame. A floor cleared by battle or by sweep plays a chain of animations: the death effect,
 * the card fading out, the stair animation twice, and the card fading back in. The fight button is
 * unbound for the whole chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LockDemonTowerModule : MonoBehaviour
{
    public UITexture background;
    public UITexture backgroundTween;
    public UILabel curFloor;
    public UIButton ranking;
    public UIButton rewardPreview;
    public UIPanel interactionPanel;
    public UIButton mopUpButton;                     //扫荡按钮
    public UILabel mopUpLabel;
    public UILabel mopUpTimeLabel;
    public UILabel countDown;
    public UIButton resetButton;                     //重置按钮
    public UILabel resetCount;
    public UILabel condition;
    public UILabel challengeCount;
    public UILabel floorSilverNum;
    public UILabel floorSoulNum;
    public UIButton specialReward;
    public UILabel specialRewardLabel;
    public UIBossHalfBodyRender harfBodyRender;       //战斗美女半身像
    private TweenAlpha harfBodyRenderAlpha;
    public UIButton fightButton;
    public UILabel cardName;
    public UISprite vipBuyIcon;
    public UILabel vipBuyLabel;
    public UIButton close;
    public UILabel resetButtonLabel;

    public UIAnimation towerTi;
    private GameObject curFloorSpecialRewardGO;              //当前层的特殊奖励
    private GameObject rewardPreviewGO;                      //所有特殊奖励预览
    private GameObject rankListGO;                           //排行榜
    /// <summary>
    /// Set when fresh model data has arrived. Update clears it and calls CommitData once, so the
    /// display is rebuilt a single time per change.
    /// </summary>
    private bool mInvaliMapDate;
    private LockDemonTowerData mData;
    private LockDemonTowerModel mModel;
    private XmlTower xmlData;
    private GlobalModel mGlobalModel;
    /// <summary>
    /// Counts runs of the stair animation, so that CardDisplayAnimation can replay it until it has
    /// run twice.
    /// </summary>
    private int tiPlayCount = 0;

    private void Awake()
    {
        mModel = ModelManager.GetModel<LockDemonTowerModel>();
        mModel.AddObserver("GetTowerList", GetTowerListResult);
        mModel.AddObserver("GetTowerPreBuy", GetTowerPreBuyResult);
        mModel.AddObserver("WipeOutTowerSuccess", WipeOutTowerResult);
        mModel.AddObserver("ResetTowerSuccess", ResetTowerResult);
        mModel.AddObserver("FightTowerSuccess", FightTowerSuccessResult);
        mModel.AddObserver("TowerRankListResult", OnRankListResult);
    }

    private void Start()
    {
        SubUserInfoController.Show(gameObject.transform, 22, -62);
        // Anchors the interaction panel to the screen height. For example, a RealHeight of 960
        // puts it at y = -750.
        interactionPanel.transform.localPosition = new Vector3(0.0f, -(Config.RealHeight -210), 0.0f);
        EventDelegate.Add(fightButton.onClick, OnFight);
        EventDelegate.Add(resetButton.onClick, OnReset);
        EventDelegate.Add(specialReward.onClick, OnLookCurFloorSpecialReward);
        EventDelegate.Add(rewardPreview.onClick, OnRewardPreview);
        EventDelegate.Add(mopUpButton.onClick, OnMopUp);
        EventDelegate.Add(ranking.onClick, onRanking);
        EventDelegate.Add(close.onClick, onClose);
        InitializeData();
    }

	// Update is called once per frame
	void Update () 
    {
        if (mInvaliMapDate)
        {
            mInvaliMapDate = false;
            CommitData();
        }    
	}

    private void OnDestroy()
    {
        // The sweep timer is stopped before unsubscribing, so the UpdateManager no longer calls
        // back into a destroyed component.
        if (mModel != null)
        {
            StopMopUpTimer();
            mModel.RemoveObserver("GetTowerList", GetTowerListResult);
            mModel.RemoveObserver("GetTowerPreBuy", GetTowerPreBuyResult);
            mModel.RemoveObserver("WipeOutTowerSuccess", WipeOutTowerResult);
            mModel.RemoveObserver("ResetTowerSuccess", ResetTowerResult);
            mModel.RemoveObserver("FightTowerSuccess", FightTowerSuccessResult);
            mModel.RemoveObserver("TowerRankListResult", OnRankListResult);
        }

        if (fightButton != null)
        {
            EventDelegate.Remove(fightButton.onClick, OnFight);
        }

        if (resetButton != null)
        {
            EventDelegate.Remove(resetButton.onClick, OnReset);
        }

        if (specialReward != null)
        {
            EventDelegate.Remove(specialReward.onClick, OnLookCurFloorSpecialReward);
        }

        if (rewardPreview != null)
        {
            EventDelegate.Remove(rewardPreview.onClick, OnRewardPreview);
        }

        if (mopUpButton != null)
        {
            EventDelegate.Remove(mopUpButton.onClick, OnMopUp);
        }

        if (ranking != null)
        {
            EventDelegate.Remove(ranking.onClick, onRanking);
        }

        if (harfBodyRenderAlpha != null)
        {
            EventDelegate.Remove(harfBodyRenderAlpha.onFinished, OnFightSuccess);
        }

        // The background tween's finish handler is added only when a transition starts, so it is
        // removed here in case the object is destroyed mid-fade.
        TweenAlpha backgroundTweenAlpha = backgroundTween.gameObject.GetComponent<TweenAlpha>();
        if (backgroundTweenAlpha != null)
        {
            EventDelegate.Remove(backgroundTweenAlpha.onFinished, OnBackgroundTweenComplete);
        }

        curFloorSpecialRewardGO = null;
        rewardPreviewGO = null;
        rankListGO = null;
    }

    private void InitializeData()
    {
        // A current floor of zero or less means no tower data has arrived yet, so the list is
        // requested and GetTowerListResult will mark the display dirty. Otherwise the cached data
        // is used at once, and the reset price is fetched only when no free resets remain.
        if (mModel.mLockDemonTowerData.cur <= 0)
        {
            mModel.DoGetTowerList();
        }
        else
        {
            mData = mModel.mLockDemonTowerData;
            mInvaliMapDate = true;
            if (mModel.mLockDemonTowerData.reset_num <= 0)
            {
                mModel.DoPreBuyTower();
            }
        }
    }

    public void CommitData()
    {
        if (mData != null)
        {
            // When no record exists for the current floor, the previous floor's record is shown.
            // If neither exists, the whole refresh is skipped.
            xmlData = XmlModel.Get<XmlTower>(mData.cur);
            if (xmlData == null)
            {
                xmlData = XmlModel.Get<XmlTower>(mData.cur - 1);
                if (xmlData == null)
                {
                    return;
                }
            }
            // A different background name starts a fade-in on the overlay texture, and the main
            // background is swapped only when that fade ends. With the same name, the texture is
            // simply reloaded.
            if (xmlData.bg_show != background.mainTexture.name)
            {
                //背景图不同则执行背景过渡
                starBackgroundTween();
            }
            else
            {
                background.mainTexture = AssetManager.Load<Texture>(AssetURI.GetTowerPath(xmlData.bg_show));
            }
            curFloor.text = "No." + xmlData.tower_floor + "Floor";
            condition.text = "Clearance Condition：" + "[00ff00]" + xmlData.victory_judge_desc;
            
            // The base rewards are '|'-separated entries. The first fills the silver label and an
            // optional second fills the soul label. For example, "a,b,500|c,d,20" shows 500 and
            // 20.
            string[] rewards = xmlData.base_rewards.Split('|');
            floorSilverNum.text = setDifficultyReward(rewards[0]);
            if (rewards.Length > 1)
            {
                floorSoulNum.text = setDifficultyReward(rewards[1]);
            }

            if (xmlData.special == 1)
            {
                specialReward.gameObject.SetActive(true);
                specialRewardLabel.text = "No." + xmlData.tower_floor + "Floor";
            }
            else
            {
                specialReward.gameObject.SetActive(false);
            }

            //设置半身像
            if (xmlData.cover_npc > 0)
            {
                XmlHero data = XmlModel.Get<XmlHero>(xmlData.cover_npc);
                harfBodyRender.Data = data;
                cardName.text = xmlData.tower_name;
            }

            if (mData.status > 0)
            {  
                // The timer is stopped before it is started again, so the countdown is never
                // registered twice when CommitData runs again during a sweep.
                StopMopUpTimer();
                mopUpTimeLabel.text = "Floor countdown：" + TimeHelper.GetString(mData.left_time);
                StarMopUpTimer();
                mopUpLabel.text = "Cancel";
                mopUpTimeLabel.gameObject.SetActive(true);
            }
            else
            {
                mopUpLabel.text = "Sweep ";
                mopUpTimeLabel.gameObject.SetActive(false);
            }

            challengeCount.text = "challenge times：" + "[ff0000]" + mData.num;
            resetCount.text = "Today’s Reset attempts:：" + mData.reset_num;
            // With free resets left, the price icon is hidden and the label centred. With none
            // left, the label is laid out from the pre-buy data, if that has arrived.
            if (mData.reset_num > 0)
            {
                resetButtonLabel.transform.localPosition = new Vector3(0, 0, 0);
                vipBuyIcon.gameObject.SetActive(false);
                vipBuyLabel.text = string.Empty;
            }
            else
            {
                GetTowerPreBuyResult();
            }
        }
    }

    private void starBackgroundTween()
    {
        backgroundTween.mainTexture = AssetManager.Load<Texture>(AssetURI.GetTowerPath(xmlData.bg_show));
        TweenAlpha tAlpha = backgroundTween.gameObject.GetComponent<TweenAlpha>();
        tAlpha.from = 0.0f;
        tAlpha.to = 1.0f;
        tAlpha.ResetToBeginning();
        tAlpha.enabled = true;
        // Added each time a transition starts and removed in OnBackgroundTweenComplete, so exactly
        // one handler is attached per fade.
        EventDelegate.Add(tAlpha.onFinished, OnBackgroundTweenComplete);
        backgroundTween.gameObject.SetActive(true);
    }

    private void OnBackgroundTweenComplete()
    {
        TweenAlpha tAlpha = backgroundTween.gameObject.GetComponent<TweenAlpha>();
        EventDelegate.Remove(tAlpha.onFinished, OnBackgroundTweenComplete);

        background.mainTexture = AssetManager.Load<Texture>(AssetURI.GetTowerPath(xmlData.bg_show));
        backgroundTween.gameObject.SetActive(false);
    }

    private void GetTowerListResult(object data = null)
    {
        // Takes the model's current data and defers the UI rebuild to Update. Its default argument
        // lets OnFightSuccess and ResetTowerResult call it directly.
        mData = mModel.mLockDemonTowerData;
        mInvaliMapDate = true;
    }

    private string setDifficultyReward(string reward)
    {
        if (string.IsNullOrEmpty(reward))
        {
            return string.Empty;
        }

        // Returns the third comma-separated field of one reward entry. For example, "a,b,500"
        // gives "500".
        string[] tmpReward = reward.Split(',');
        return tmpReward[2];
    }

    /*****************按钮点击操作*****************/
    private void OnFight()
    {
        // The checks run in order: no fighting while a sweep is running, no fighting on a floor
        // whose special_1 is 2, then either a battle if challenges remain or an offer to buy one
        // for the model's gold price.
        if (mData.status > 0)
        {
            LabelAlert.Show("Don’t play too hard.，You are still sweeping the Demon Seal Tower.……", null);
            return;
        }

        if (xmlData.special_1 == 2)
        {
            Alert.Show("This floor is not available yet.！", string.Empty, 1, null, null);
            return;
        }

        //New Battle.

        if (mData.num > 0)
        {
            XmlTower xmlTower = XmlModel.Get<XmlTower>(mModel.mLockDemonTowerData.cur);
            if (xmlTower == null)
            {
                LabelAlert.Show("Congratulations，All floors cleared.，New floors will open soon.，Stay tuned.！", null);
                return;
            }
            

            BattleTowerValue value = new BattleTowerValue();
            value.floor = mData.cur;
            BattleModel battleModel = ModelManager.GetModel<BattleModel>();
            // Subscribes for this one battle only; OnBattleFinish unsubscribes, so each battle
            // reports its result once.
            battleModel.AddObserver("BattleFinish", OnBattleFinish);
            battleModel.StartBattle(value);

            Logger.Log("Demon Seal Tower challenge：No." + mData.cur + "Floor");
        }
        else
        {
            //To Buy new times.
            Alert.Show("Challenge times are used up in this round.，Cost" + mModel.mLockDemonTowerData.gold + "Use Ingots to buy one challenge time.？", string.Empty, 3, null, isBuyChallengeHandler);
        }
    }

    private void isBuyChallengeHandler(uint detail)
    {
        // The confirmation dialog passes 1 for confirm, and only that value sends a request.
        if (detail == 1)
        {
            mModel.DoBuyChallengeTower(mData.cur);
            Logger.Log("Comfirm to buy Demon Seal Tower challenge times.！");
        }  
    }

    private void OnBattleFinish(object data)
    {
        BattleModel battleModel = ModelManager.GetModel<BattleModel>();
        battleModel.RemoveObserver("BattleFinish", OnBattleFinish);
        // Only the outcome is reported to the model here. The floor advance and its animation wait
        // for the model's FightTowerSuccess notification.
        if (battleModel.Result == BattleResult.Victory)
        {
            mModel.ChallengeTowerSuccess(0);
            Logger.Log("Demon Seal Tower battle victory");
        }
        else
        {
            mModel.ChallengeTowerFailed();
            Logger.Log("Demon Seal Tower battle failure");
        }
    }

    private void OnReset()
    {
        AudioManager.GetInstance().PlaySound("normal_button");
        if (mData.status > 0)
        {
            LabelAlert.Show("You cannot reset while sweeping.！", null);
            return;
        }

        // With no free resets, the gold purchase window opens instead of the confirmation. Its
        // confirm buys a reset through onCloseGoldBuyWinHandler.
        if (mData.reset_num <= 0)
        {
            GoldBuyWin.Show(mModel.mTowerPreBuyData, 3, null, onCloseGoldBuyWinHandler);
            return;
        }

        Alert.Show("You can reset tower floor to1Floor，Do you want to reset?？", string.Empty, 3, null, OnResetHandler);
        Logger.Log("Reset Demon Seal Tower ");
    }

    private void OnResetHandler(uint detail)
    {
        if (detail == 1)
        {
            mModel.DoResetTower();
            Logger.Log("Comfirm to reset Demon Seal Tower.！");
        }
    }

    private void OnMopUp()
    {
        AudioManager.GetInstance().PlaySound("normal_button");
        // The same button stops a running sweep or starts a new one. A start is refused when the
        // current floor already equals the highest sweepable floor.
        if (mData.status > 0)
        {
            //停止扫荡
            mModel.DoStopWipeTower(mData.cur);
        }
        else
        {
            if (mData.cur == mData.max)
            {
                Alert.Show("You are on the highest floor that can be swept.，You need to reset to floor 1 to sweep again.！", string.Empty, 1, null, null);
                return;
            }
            Alert.Show("Sweep to floor" + mData.max + " will auto end.，Do you want to sweep now?？", string.Empty, 3, null, ComfirmMopUp);
        }
    }

    private void ComfirmMopUp(uint detail)
    {
        if (detail == 1)
        {
            LabelAlert.Show("From Floor" + mData.cur + " to start the sweep.！", null);
            // Records the floor the sweep starts from in the model before the request goes out.
            mModel.curMopUp = mData.cur;
            mModel.DoWipeOutTower(mData.cur);
        }
    }

    private void onRanking()
    {
        AudioManager.GetInstance().PlaySound("normal_button");
        // The ranking view is created once and then reused. It must exist before DoRankList,
        // because OnRankListResult reads its component.
        if (rankListGO == null)
        {
            GameObject prefab = AssetManager.LoadAtModule("RankController", "Dungeon");
            rankListGO = GameObject.Instantiate(prefab) as GameObject;
            rankListGO.transform.parent = this.transform;
            rankListGO.transform.localScale = Vector3.one;
            rankListGO.transform.localPosition = new Vector3(0, -Config.RealHeight / 2, 0);
        }
        mModel.DoRankList();
    }

    private void OnRankListResult(object data)
    {
        // The notification payload is an int rank type, stored on the model's own rank info before
        // that info is handed to the view.
        mModel.mSelfRankInfo.type = (int)data;
        RankController rankControl = rankListGO.GetComponent<RankController>();
        rankControl.Data = mModel.mSelfRankInfo;
    }

    private void onClose()
    {
        AudioManager.GetInstance().PlaySound("normal_button");
        ModuleManager.Show("Activity");
    }

    //查看当前层的特殊奖励
    private void OnLookCurFloorSpecialReward()
    {
        AudioManager.GetInstance().PlaySound("normal_button");
        // The reward popup is created on first use and reactivated afterwards. The floor record is
        // looked up with the same fallback as CommitData and also overwrites xmlData.
        if (curFloorSpecialRewardGO == null)
        {
            GameObject prefab = AssetManager.LoadAtModule("TowerSpecialReward", "LockDemonTower");
            curFloorSpecialRewardGO = GameObject.Instantiate(prefab) as GameObject;
            curFloorSpecialRewardGO.transform.parent = this.transform;
            curFloorSpecialRewardGO.transform.localScale = Vector3.one;
        }
        else
        {
            curFloorSpecialRewardGO.SetActive(true);
        }

        xmlData = XmlModel.Get<XmlTower>(mData.cur);
        if (xmlData == null)
        {
            xmlData = XmlModel.Get<XmlTower>(mData.cur - 1);
            if (xmlData == null)
            {
                return;
            }
        }

        TowerSpecialReward towerSpecialRewardControl = curFloorSpecialRewardGO.GetComponent<TowerSpecialReward>();
        towerSpecialRewardControl.Data = mModel.GetCurFloorSpecialRewardByFloor(xmlData.tower_floor);
        Logger.Log("Check the special reward for this floor.");
    }

    //预览所有特殊奖励励
    private void OnRewardPreview()
    {
        AudioManager.GetInstance().PlaySound("normal_button");
        if (rewardPreviewGO == null)
        {
            GameObject prefab = AssetManager.LoadAtModule("TowerAllSpecialReward", "LockDemonTower");
            rewardPreviewGO = GameObject.Instantiate(prefab) as GameObject;
            rewardPreviewGO.transform.parent = this.transform;
            rewardPreviewGO.transform.localScale = Vector3.one;
        }
        TowerAllSpecialReward towerAllSpecialRewardControl = rewardPreviewGO.GetComponent<TowerAllSpecialReward>();
        towerAllSpecialRewardControl.Data = mModel.GetAllSpecialReward();
		// Destroys the preview when it is dismissed, so the next click creates it again and gets
		// current data.
		towerAllSpecialRewardControl.eventHandler = OnDestroyRewardPreview;
        Logger.Log("Check the special reward for this floor.");
    }

    private void FightTowerSuccessResult(object data)
    {
        FightSuccessAnimation();
    }

    /**
     * 挑战所有层数播放的动画:
     * 层数挑战成功动画，然后显示下一层动画
     * ***/
    private void FightSuccessAnimation()
    {
        // With no record for the new current floor, the congratulations text is shown and no
        // animation plays.
        XmlTower xmlTower = XmlModel.Get<XmlTower>(mModel.mLockDemonTowerData.cur);
        if (xmlTower == null)
        {
            LabelAlert.Show("Congratulations，All floors cleared.，New floors will open soon.，Stay tuned.！", null);
            return;
        }
        Logger.Log("Floor challenge succeeded.，To next floor！Enable special effects.：");

        // Unbinding the fight button keeps a new battle from starting mid-animation.
        // CardDisplayAnimation binds it again at the end of the chain.
        if (fightButton != null)
        {
            EventDelegate.Remove(fightButton.onClick, OnFight);
        }
        GameObject prefab = AssetManager.LoadAtModule("TowerDeadEffect", "LockDemonTower");
        GameObject resultEffect = GameObject.Instantiate(prefab) as GameObject;
        resultEffect.transform.parent = towerTi.transform;
        resultEffect.transform.localScale = Vector3.one;
        resultEffect.transform.localPosition = new Vector3(0, harfBodyRender.transform.localPosition.y / 2 + 25, 0);

        UIAnimation resultAnimation = resultEffect.GetComponent<UIAnimation>();
        resultAnimation.RebuildSpriteList();
        // The effect animation calls OnCardDeadCallback partway through, and that starts the card
        // fade-out.
        resultAnimation.AddEvent(3, OnCardDeadCallback);
        resultAnimation.ResetToBeginning();
        resultAnimation.Play();
    }

    private void OnCardDeadCallback()
    {
        if (harfBodyRenderAlpha == null)
        {
            harfBodyRenderAlpha = harfBodyRender.gameObject.GetComponent<TweenAlpha>();
        }

        // Fades the card from opaque to transparent. When the fade ends, OnFightSuccess refreshes
        // the data and starts the stair animation.
        harfBodyRenderAlpha.from = 1.0f;
        harfBodyRenderAlpha.to = 0.0f;
        harfBodyRenderAlpha.ResetToBeginning();
        harfBodyRenderAlpha.enabled = true;
        EventDelegate.Add(harfBodyRenderAlpha.onFinished,OnFightSuccess);
    }

    private void OnFightSuccess()
    {
        GetTowerListResult();
        ClimbStairsAnimation();
    }

    private void ClimbStairsAnimation()
    {
        harfBodyRender.gameObject.SetActive(false);
        // Each finish of the stair animation calls CardDisplayAnimation, which decides whether to
        // replay it.
        towerTi.onFinished = CardDisplayAnimation;
        towerTi.ResetToBeginning();
        tiPlayCount++;
    }
    
    //播放卡片显示动画
    private void CardDisplayAnimation()
    {
        // The first run sets the count to 1, so it replays. The second sets it to 2, so the count
        // is reset to 0 and the card is shown.
        if (tiPlayCount < 2)
        {
             ClimbStairsAnimation();
             return;
        }
        tiPlayCount = 0;
        harfBodyRender.gameObject.SetActive(true);
        if (harfBodyRenderAlpha == null)
        {
            harfBodyRenderAlpha = harfBodyRender.gameObject.GetComponent<TweenAlpha>();
        }
        // The finish handler from the fade-out is removed before this fade-in, otherwise its end
        // would call OnFightSuccess again and restart the chain.
        EventDelegate.Remove(harfBodyRenderAlpha.onFinished, OnFightSuccess);
        harfBodyRenderAlpha.from = 0.0f;
        harfBodyRenderAlpha.to = 1.0f;
        harfBodyRenderAlpha.ResetToBeginning();
        harfBodyRenderAlpha.enabled = true;

        if (fightButton != null)
        {
            EventDelegate.Add(fightButton.onClick, OnFight);
        }
    }

    private void OnDestroyRewardPreview()
    {
        if (rewardPreviewGO != null)
        {
            GameObject.Destroy(rewardPreviewGO);
            
        }
        rewardPreviewGO = null;
    }

    public void StarMopUpTimer()
    {
        // Ticks once per second and counts mData.left_time down until StopMopUpTimer is called or
        // the time reaches zero.
        UpdateManager.GetInstance().AddTimerHandler(StarMopUpTimerHandler, 1.0f);
    }

    private void StarMopUpTimerHandler()
    {
        // Each tick lowers the remaining sweep time by one and relabels it. At zero the timer
        // removes itself.
        if (mData.left_time > 0)
        {
            mData.left_time--;
            mopUpTimeLabel.text = "Floor countdown：" + TimeHelper.GetString(mData.left_time);
        }
        else
        {
            StopMopUpTimer();
        }
    }

    private void WipeOutTowerResult(object data)
    {
        Logger.Log("Sweep to floor" + mData.cur + " succeeded.！");
        // A cleared sweep plays the same animation chain as a battle victory.
        FightSuccessAnimation();
    }

    public void StopMopUpTimer()
    {
        // Removing the handler and then writing the label leaves the countdown showing the last
        // remaining time.
        UpdateManager.GetInstance().RemoveTimerHandler(StarMopUpTimerHandler);
        if (mData != null)
        {
            mopUpTimeLabel.text = "Floor countdown：" + TimeHelper.GetString(mData.left_time);
        }
    }

    private void GetTowerPreBuyResult(object data = null)
    {
        if (mModel.mTowerPreBuyData != null)
        {
            // A positive reset price shows the price icon and amount, shifts the button label left
            // to make room, and enables reset. A price of zero hides the price and disables the
            // reset button.
            if (mModel.mTowerPreBuyData.gold > 0)
            {
                vipBuyIcon.gameObject.SetActive(true);
                vipBuyIcon.transform.localPosition = new Vector3(9,0,0);
                vipBuyLabel.text = mModel.mTowerPreBuyData.gold.ToString();
                resetButtonLabel.transform.localPosition = new Vector3(-45, 0, 0);
                resetButton.isEnabled = true;
            }
            else
            {
                vipBuyIcon.gameObject.SetActive(false);
                resetButtonLabel.transform.localPosition = new Vector3(0, 0, 0);
                resetButton.isEnabled = false;
            }
        }
    }

    private void onCloseGoldBuyWinHandler(uint detail)
    {
        if (detail == 1)
        {
            mModel.DoBuyTowerReset();
            Logger.Log("Comfirm to reset Demon Seal Tower.！");
        }
    }

    private void ResetTowerResult(object data)
    {
        Logger.Log("Reset Demon Seal Tower successfully.！");
        // The card is hidden before the stair animation, which shows it again when it ends. The
        // reset price is requested again only once no free resets remain.
        harfBodyRender.gameObject.SetActive(false);
        GetTowerListResult();
        ClimbStairsAnimation();
        
        if (mData.reset_num <= 0)
        {
            mModel.DoPreBuyTower();
        }
    }
}
