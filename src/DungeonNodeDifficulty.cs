/*
 * Shows one difficulty entry of a dungeon node. CommitData copies the assigned NodeDifficultyData
 * into labels and sprites, picks the art for difficulty 1, 2 or any other id, decides whether the
 * sweep button shows, and reads the shared sweep cooldown from DungeonModel. While that cooldown
 * is above zero, a one-second timer counts it down on screen; at zero the timer is removed and
 * CommitData runs again. Button clicks send the difficulty id to eventHandler, except that a sweep
 * click during the cooldown opens a paid clear-cooldown prompt. Data must be set before CommitData
 * runs; with no data the object hides itself.
 */
using UnityEngine;
using bbproto;

public class DungeonNodeDifficulty : MonoBehaviour {
    //---------难度背景-------//
    public UISprite background;
    //---------标题-------//
    public UILabel getStarLabel;
    public UIButton fight;
    public UILabel fightLabel;
    public UIButton mopUpFightButton;
    public UILabel mopUpFightCount;
    public UILabel mopUpTime;
    public UILabel cdTime;
    public UILabel cleanCdGold;
    public UILabel soul;
    public UILabel silverCoin;
    public UISprite titleBackground;
    public UISprite titleStar;


    /// <summary>
    /// Receives "Common_Fight" and "MopUp" with the difficulty id. It is invoked without a null
    /// check, so it must be assigned before either button can be clicked.
    /// </summary>
    public TypeEventHandler eventHandler;

    private NodeDifficultyData mData;

    private DungeonModel mModel;
    /// <summary>
    /// Seconds left on the sweep cooldown. CommitData copies it from the model and the timer
    /// decrements it locally; OnMopUpFight reads it to choose between sweeping and the clear
    /// prompt.
    /// </summary>
    private int mopupTime;
    private void Awake()
    {
        // CommitData and OnMopUpFight dereference mModel, so neither may run before Awake.
        mModel = ModelManager.GetModel<DungeonModel>();
    }
    void Start()
    {
        EventDelegate.Add(fight.onClick, OnFight);
        EventDelegate.Add(mopUpFightButton.onClick, OnMopUpFight);

    }
    //防止舞台切换时候销毁界面导致没有移除掉事件
    void OnDestroy()
    {
        if (fight != null)
        {
            EventDelegate.Remove(fight.onClick, OnFight);
        }
        if(mopUpFightButton != null)
        {
            EventDelegate.Remove(mopUpFightButton.onClick, OnMopUpFight);
        }
        // The timer handler is removed here as well, otherwise UpdateManager would keep ticking a
        // handler that writes to the destroyed cdTime label.
        UpdateManager.GetInstance().RemoveTimerHandler(StarMopUpTimerHandler);
    }

    public void CommitData() {
        if (mData != null) {
            getStarLabel.text = mData.getStarDesc;
            soul.text = mData.soulNum.ToString();
            silverCoin.text = mData.silverNum.ToString();
            titleStar.spriteName = mData.isBeat ? "star" : "star-disable";
            fight.isEnabled = mData.isOpen;
        
            // Ids 1 and 2 get their own art; every other id, including 0 or negative values, falls
            // through to the hard art.
            if (mData.difficultyId == 1)
            {
                background.spriteName = mData.isOpen ? "simpleFightBg" : "FightBg-disable";
                titleBackground.spriteName = mData.isOpen ? "simple" : "simple-disable";
            }
            else if (mData.difficultyId == 2)
            {
                background.spriteName = mData.isOpen ? "normalFightBg" : "FightBg-disable";
                titleBackground.spriteName = mData.isOpen ? "normal" : "normal-disable";
            }
            else
            {
                background.spriteName = mData.isOpen ? "hardFightBg" : "FightBg-disable";
                titleBackground.spriteName = mData.isOpen ? "hard" : "hard-disable";
            }
 

            // More than ten remaining fights still offers ten sweeps: 14 shows "Battle10 times", 6
            // shows "Battle6 times", and 0 or less hides the sweep button and changes the fight
            // label.
            if(mData.fightCount >10)
            {
                fightLabel.text = "Battle";
                mopUpFightButton.gameObject.SetActive(mData.isBeat?true:false);
                mopUpFightCount.text = "Battle10\ntimes";
            }else  if(mData.fightCount > 0 && mData.fightCount <= 10)
            {
                fightLabel.text = "Battle";
                mopUpFightButton.gameObject.SetActive(mData.isBeat?true:false);
                mopUpFightCount.text = "Battle" + mData.fightCount + "\ntimes";
            }
            else
            {
                fightLabel.text = "Forced\nAttack";
                mopUpFightButton.gameObject.SetActive(false);
              
            }

            // The cooldown is re-read from the model on every commit, so each redraw resets the
            // local countdown to the model's value.
            mopupTime = (int)mModel.mDungeonSweepNPCTime;
            if (mopupTime > 0)
            {
                // During the cooldown the sweep count text is blanked. The countdown, the clear
                // price and the timer are used only when the sweep button is visible.
                mopUpFightCount.text = string.Empty;
                if(mopUpFightButton.gameObject.activeSelf)
                {
                    mopUpTime.gameObject.SetActive(true);
                    cdTime.text = TimeHelper.GetString(mopupTime);
                    StarMopUpTimer();
                    // The clear price grows by 10 per previous clear and is capped at 50: 0 clears
                    // costs 10, 2 clears cost 30, and 4 or more cost 50. OnMopUpFight repeats this
                    // formula for its prompt.
                    if ((mModel.mDungeonSweepNPCCleanCount * 10 + 10) > 50)
                    {
                        cleanCdGold.text = "50";
                    }
                    else
                    {
                        cleanCdGold.text = (mModel.mDungeonSweepNPCCleanCount * 10 + 10).ToString();
                    }
                }
                
            }
            else
            {
                mopUpTime.gameObject.SetActive(false);
            }

            this.gameObject.SetActive((mData.isDisplay?true:false));

        } else {
            this.gameObject.SetActive(false);
        }
    }
    public void StarMopUpTimer()
    {

        // Registers StarMopUpTimerHandler with UpdateManager at a one-second interval. It stays
        // registered until StopMopUpTimer or OnDestroy removes it.
        UpdateManager.GetInstance().AddTimerHandler(StarMopUpTimerHandler, 1f);
    }
    void StarMopUpTimerHandler()
    {
        // Each tick removes one second. When the count reaches 0, the display stays on 0 until the
        // next tick stops the timer.
        if (mopupTime > 0)
        {
            mopupTime--;
            cdTime.text = TimeHelper.GetString(mopupTime);

        }
        else
        {

            StopMopUpTimer();
        }

    }
    public void StopMopUpTimer()
    {

        UpdateManager.GetInstance().RemoveTimerHandler(StarMopUpTimerHandler);
        // Redraws from the model once the countdown ends, so the sweep button and labels follow
        // the model again.
        CommitData();
    }

    private void OnFight() {
        if (mData != null) {
            eventHandler("Common_Fight", mData.difficultyId);
        }
    }

    private void OnMopUpFight() {
        if (mData != null)
        {
            // While the cooldown runs, a click asks the player to pay to clear it instead of
            // sending a sweep.
            if (mopupTime > 0)
            {
                int GoldCount = 0;
                if ((mModel.mDungeonSweepNPCCleanCount * 10 + 10) > 50)
                {
                    GoldCount = 50;
                }
                else
                {
                    GoldCount = (mModel.mDungeonSweepNPCCleanCount * 10 + 10);
                }

                // The player's answer comes back through cleanTopUpCloseHandler.
                Alert.Show("Cost"+GoldCount+"Ingots can clear current Arcade CD.，Confirm to clear？", string.Empty, 3, null, cleanTopUpCloseHandler);


            }
            else
            {
                eventHandler("MopUp", mData.difficultyId);

            }

        }
    }
    private void cleanTopUpCloseHandler(uint detail)
    {
        // Only answer 1 triggers the clear; any other value closes the prompt with no action.
        switch (detail)
        {
            case 1:
                //防止同时点击清CD和其他操作
                mModel.DoCleanQuickProc();
                break;
        }
    }
    /// <summary>
    /// Setting Data does not redraw; CommitData has to be called afterwards.
    /// </summary>
    public NodeDifficultyData Data {
        get { return mData; }
        set { mData = value; }
    }
}
