/*
 * Runs the team dungeon list screen and mediates between its rows, the lobby panel
 * ArmyCopyRankWin, the explain panel and ArmyGroupModel. Data arrives as a FamilyFuBenValue behind
 * a dirty flag that Update commits. CommitData fills the header labels, updates or replaces the
 * dungeon list, and starts a timer that asks the model to reload every 5 seconds. When the model
 * reports team data through the Get_copy_team observer, OnSetTeam stops the timer and opens the
 * lobby; closing the lobby calls GoTimer to resume polling. OnEventHandler turns AppEvent requests
 * from rows and the lobby into model calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ArmyCopyWin : MonoBehaviour
{
	private UILabel mLvLabel;
	private UILabel mLeftInfoLabel;
	private UILabel mTimeLabel;
	private UILabel mRightInfoLabel;
	private UILabel mFrequencyLabel;
	
	private ArmyCopyRankWin mCopyRankWin;
	private ArmyCopyExplainWin mCopyExplainWin;
	
	private bool mInvalidData;
	private object mData;
    private EventHandler mCloseHandler;
	private UIPanel mPanel;
	
	void Start()
	{
		mLvLabel = UnityHelper.GetLabel(transform, "LvLabel");
		mLeftInfoLabel = UnityHelper.GetLabel(transform, "LeftInfoLabel");
		mTimeLabel = UnityHelper.GetLabel(mLeftInfoLabel, "TimeLabel");
		mRightInfoLabel = UnityHelper.GetLabel(transform, "RightInfoLabel");
		mFrequencyLabel = UnityHelper.GetLabel(transform, "PromptCanvas/FrequencyLabel");
		
		mCopyRankWin = UnityHelper.Get<ArmyCopyRankWin>(transform, "ArmyCopyRankWin");
		mCopyExplainWin = UnityHelper.Get<ArmyCopyExplainWin>(transform, "ArmyCopyExplainWin");
		
		mPanel = UnityHelper.Get<UIPanel>(transform, "ScrollView");
		
		mListContent = UnityHelper.Get<UIListContent>(mPanel, "ListContent");
		mListContent.ItemRenderer = AssetManager.LoadAtModule("ArmyCopyItemRenderer", "ArmyGroup");
        
        mModel = ModelManager.GetModel<ArmyGroupModel>();
        // Registers for team data replies; OnDestroy removes both this observer and the timer.
        mModel.AddObserver(AppEvent.Get_copy_team, OnSetTeam);

        mListContent.eventHandler = OnEventHandler;
        mCopyRankWin.eventHandler = OnEventHandler;
        // Closing the lobby restarts polling, which pairs with the CloseTimer call in OnSetTeam.
        mCopyRankWin.CloseHandler = GoTimer;

        // All operands are ints, so the height is truncated before it becomes a float. For a 640 x
        // 1136 screen: height 1136, clip height 716, centre y -338.
        float height = 640 * Screen.height / Screen.width;
        Vector4 clipRegion;
        clipRegion = new Vector4();
        Vector4 cr = mPanel.baseClipRegion;
        clipRegion.x = cr.x;
        clipRegion.z = cr.z;
        clipRegion.w = height - 420;
        clipRegion.y = -clipRegion.w / 2 + 20;
        mPanel.baseClipRegion = clipRegion;
        SubUserInfoController.Show(gameObject.transform, 53, -62);
	}

    void OnDestroy()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(TimerHander);

        if (mModel != null)
        {
            mModel.RemoveObserver(AppEvent.Get_copy_team, OnSetTeam);
            mModel = null;
        }
    }

	void Update()
	{
		if (mInvalidData)
		{
			mInvalidData = false;
			CommitData();
		}
	}
	
	public object Data
	{
		set
		{
			mData = value;
			mInvalidData = true;
		}
	}

    void CommitData()
	{
        if (mData != null)
		{
			FamilyFuBenValue val = mData as FamilyFuBenValue;
            ArmyGroupModel model = ModelManager.GetModel<ArmyGroupModel>();
			
			mLvLabel.text = "LV." + val.teachInfo.lv;
			mLeftInfoLabel.text = "[ffff00]Opening time:[-]";
			mTimeLabel.text = "12:00 - 14:00\n18:00 - 20:00";
			// Upgrade needs shows the remaining points, for example max 500 and cur 320 gives 180,
			// and MAX when the two are equal.
			string exp = val.teachInfo.max - val.teachInfo.cur != 0 ? (val.teachInfo.max - val.teachInfo.cur).ToString() : "MAX";
			mRightInfoLabel.text = "[ffff00]Total Build Point:[-] " + model.MyFamilyData.familyInfo.allscore + "\n[ffff00]Upgrade needs: [-]" + exp;
            mFrequencyLabel.text = "Remaining attempts:[00ff00] " + val.curproc + "/" + val.max_fight + "[-] times\nAssist Times: [ffff00]" + val.suproc + "/" + val.max_sup + " times[-]";
			// The first commit assigns the list and plays the entry animation; later commits reuse
			// the existing items where they can.
			if (mListContent.DataProvider == null)
			{
				mListContent.DataProvider = val.list;
				mListContent.ResetPosition();
                mListContent.InvalidAnimateNow(1);
			}
			else
			{
				ListCollection list = mListContent.DataProvider;
				// Walks up to the longer list. Where both lists have index i, the existing item
				// takes the new fuid, num and status, and UpdateItem refreshes its row without
				// resetting the scroll. Where one list runs out, the provider is replaced by the
				// new list and scrolled back to the start. For example, 3 old and 4 new items
				// update indices 0 to 2, then index 3 swaps in the new list.
				int length = list.Count > val.list.Count ? list.Count : val.list.Count;
				for (int i = 0; i < length; i++)
				{
					
					if (list.Count > i && val.list.Count > i) {
						FamilyFubenListValue value = list[i] as FamilyFubenListValue;
						FamilyFubenListValue value1 = val.list[i] as FamilyFubenListValue;
						
						value.fuid = value1.fuid;
						value.num = value1.num;
						value.status = value1.status;
						
						list.UpdateItem(list[i]);
					}
					else
                    {
						mListContent.DataProvider = val.list;
						mListContent.ResetPosition();
                        mListContent.InvalidAnimateNow(1);
					}
				}
			}
            // Every commit restarts the polling timer.
            GoTimer(null);
		}
	}

	private void GoTimer(object data)
	{
        CloseTimer();
        // TimerHander is scheduled with a 5 second interval and a count of -1; CloseTimer, called
        // from OnClose and OnSetTeam, and OnDestroy remove it.
        UpdateManager.GetInstance().AddTimerHandler(TimerHander, 5f, -1);
	}

    private void TimerHander()
    {
        mModel.OnOpenFuBen();
    }

	private void OnClose()
    {
        AudioManager.PlayButtonSound();
        if (mCloseHandler != null)
        {
            mCloseHandler(mData);
        }
        CloseTimer();
        // Clearing the provider makes the next CommitData take the first-time path and rebuild the
        // list.
        mListContent.DataProvider = null;
        this.gameObject.SetActive(false);
	}

    public void CloseTimer()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(TimerHander);
    }

    public EventHandler CloseHandler
    {
        set
        {
            mCloseHandler = value;
        }
    }

    string mTeamId;
    /// <summary>
    /// Callback of the assist warning alert; only a result of 1 joins, using the team id saved
    /// before the alert was shown.
    /// </summary>
    private void OnJoinFuBenTeam(uint type)
    {
        if (type == 1)
        {
            mModel.OnTeamJoin(mTeamId);
        }
    }

    /// <summary>
    /// Snapshot of the dungeon data taken when a lobby is opened. Join_copy_team reads its attempt
    /// counts, so a lobby must be opened before any join.
    /// </summary>
    FamilyFuBenValue mCopy;

    private void OnEventHandler(string type, object data)
    {
        switch (type)
        {
            case AppEvent.Open_copy_team_win:
                // The lobby gets the clicked dungeon as its Data, and the model is asked for that
                // dungeon's teams; the reply arrives later in OnSetTeam.
                mCopy = mData as FamilyFuBenValue;
                FamilyFubenListValue val = data as FamilyFubenListValue;
                mCopyRankWin.Data = val;
                mModel.OnGetFuBenTeamInfo(val.fuid);
                break;
            case AppEvent.Open_copy_reward_win:
                FamilyFubenListValue val1 = data as FamilyFubenListValue;
                XmlBpDungeon xbd = XmlModel.Get<XmlBpDungeon>(val1.fuid);
                // mission_rewards holds entries split by '|', each one type,id,count split by ','.
                // For example, an entry 1,1001,5 becomes an item with id 1001 and num 5. A type
                // outside 1 to 13 leaves ctype unset, and int.Parse throws on a non-numeric field.
                string[] rewards = xbd.mission_rewards.Split('|');
                ListCollection lc = new ListCollection();
                for (int i = 0; i < rewards.Length; i++)
                {
                    string[] thiz = rewards[i].Split(',');
                    ResourceValue rv = new ResourceValue();
                    rv.id = int.Parse(thiz[1]);
                    rv.num = int.Parse(thiz[2]);
                    switch (int.Parse(thiz[0]))
                    {
                        case 1:
                            {
                                rv.ctype = "item";
                                break;
                            }
                        case 2:
                            {
                                rv.ctype = "item_freagment";
                                break;
                            }
                        case 3:
                            {
                                rv.ctype = "treasure";
                                break;
                            }
                        case 4:
                            {
                                rv.ctype = "treasure_freagment";
                                break;
                            }
                        case 5:
                            {
                                rv.ctype = "dress";
                                break;
                            }
                        case 6:
                            {
                                rv.ctype = "item_consume";
                                break;
                            }
                        case 7:
                            {
                                rv.ctype = "hero";
                                break;
                            }
                        case 8:
                            {
                                rv.ctype = "hero_fragment";
                                break;
                            }
                        case 9:
                            {
                                rv.ctype = "resource";
                                break;
                            }
                        case 10:
                            {
                                rv.ctype = "star_gift";
                                break;
                            }
                        case 11:
                            {
                                rv.ctype = "box";
                                break;
                            }
						case 12:
						{
							rv.ctype = "genuine_energy";
							break;
						}
						case 13:
						{
							rv.ctype = "form_method";
							break;
						}
                        default:
                            {
                                break;
                            }
                    }
                    lc.Add(rv.ToValue());
                }
                // The popup also shows the dungeon's coin reward.
                RewardShowPopup.Show(lc, "Possible drops", xbd.coins);
                break;
            case AppEvent.Create_copy_team:
                // data is the dungeon fuid sent by the lobby's create button, unboxed to int.
                mModel.OnMakeTeam((int)data);
                break;
            case AppEvent.Join_copy_team:
                mTeamId = data as string;
                // A player with no own attempts left but assists remaining is warned that
                // assisting gives no items, and joins only after confirming; otherwise the join
                // goes straight to the model.
                if (mCopy.curproc <= 0 && mCopy.suproc > 0)
                {
                    Alert.Show("Assisting players will not be rewarded with items.,Do you want to continue ", string.Empty, (uint)CloseAlertType.CANCLE, null, OnJoinFuBenTeam);
                }
                else
                {
                    mModel.OnTeamJoin(data as string);
                }
                break;
            case AppEvent.Out_copy_team:
                mModel.OnTeamOut();
                break;
            case AppEvent.Dissolution_copy_team:
                mModel.OnTeamDelete();
                break;
            case AppEvent.Copy_team_go_fight:
                mModel.OnTeamFight();
                break;
            case AppEvent.Refresh_copy_team_win:
                // Reloads both the dungeon list and the teams of the dungeon the model has open.
                mModel.OnOpenFuBen();
                mModel.OnGetFuBenTeamInfo(mModel.openTeamFubenID);
                break;
            case AppEvent.Open_copy_explain_win:
                // The explain panel uses the model's open dungeon id, not the event data.
                mCopyExplainWin.Data = XmlModel.Get<XmlBpDungeon>(mModel.openTeamFubenID);
                mCopyExplainWin.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void OnSetTeam(object data)
    {
        // Polling stops while the lobby is open and resumes through the lobby's close handler.
        CloseTimer();
        mCopyRankWin.gameObject.SetActive(true);

        // The player's own team takes priority over the list of open teams. When both are empty,
        // the empty big-team list is passed, which puts the lobby in its no-teams state.
        if (mModel.CopySmallTeamList.Count != 0)
        {
            mCopyRankWin.List = mModel.CopySmallTeamList;
        }
        else if (mModel.CopyBigTeamList.Count != 0)
        {
            mCopyRankWin.List = mModel.CopyBigTeamList;
        }
        else
        {
            mCopyRankWin.List = mModel.CopyBigTeamList;
        }
    }

    private ArmyGroupModel mModel;

    protected UIListContent mListContent;
}
