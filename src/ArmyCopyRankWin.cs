/*
 * Drives the team dungeon lobby panel: it shows the chosen dungeon's header and either the list of
 * open teams or the members of the player's own team. Owners push data through the Data and List
 * setters, which only set flags; Update commits them on the next frame, so several sets in one
 * frame cost one refresh. CommitList switches the list renderer and buttons by the type of the
 * first entry. It also starts a fight when the auto toggle is on and the team is full. Clicks and
 * row events become AppEvent calls on eventHandler for the owning window to act on.
 */
using UnityEngine;

public class ArmyCopyRankWin : MonoBehaviour {

	private UIButton mCloseBtn;
	private UIButton mRewardBtn;
	private UIButton mCreateRankBtn;
    private UIButton mChatBtn;
	private UIButton mInviteBtn;
	private UIButton mLeaveBtn;
    private UILabel mLeaveLabel;
	private UIButton mRefreshBtn;
	
	private UISprite mHeroIcon;
	private UILabel mName;
	private UILabel mEnemyNum;
	private UIPanel mPanel;
	private UIButton mExplainBtn;
    protected UIToggle mAutoCheck;
    private int mAutoValue;
    private UILabel mSilverNum;

    /// <summary>
    /// Must be assigned by the owner before any button is clicked, since the click handlers call it
    /// directly.
    /// </summary>
    public TypeEventHandler eventHandler;
    protected UIListContent mListContent;
	

	void Start()
    {
		mCloseBtn = UnityHelper.GetButton(transform, "CloseBtn");
        mRewardBtn = UnityHelper.GetButton(transform, "RewardBtn");
        mExplainBtn = UnityHelper.GetButton(transform, "ExplainBtn");
        mCreateRankBtn = UnityHelper.GetButton(transform, "Btns/CreateRankBtn");
        mAutoCheck = UnityHelper.Get<UIToggle>(transform, "Btns/AutoCheck");
        mChatBtn = UnityHelper.GetButton(transform, "Btns/ChatBtn");
        mInviteBtn = UnityHelper.GetButton(transform, "Btns/InviteBtn");
        mLeaveBtn = UnityHelper.GetButton(transform, "Btns/LeaveBtn");
        mLeaveLabel = UnityHelper.GetLabel(mLeaveBtn, "Label");
        mRefreshBtn = UnityHelper.GetButton(transform, "Btns/RefreshBtn");
		
		mHeroIcon = UnityHelper.GetSprite(transform, "HeroImage/HeroIcon");
        mName = UnityHelper.GetLabel(transform, "Name/Label");
        mEnemyNum = UnityHelper.GetLabel(transform, "EnemyNum");
		mPanel = UnityHelper.Get<UIPanel>(transform, "ScrollView");
        mSilverNum = UnityHelper.GetLabel(transform, "Silver/SilverNum");
		
		mListContent = UnityHelper.Get<UIListContent>(mPanel, "ListContent");
        // Starts with the open-teams renderer; CommitList swaps it when a member list arrives.
        mListContent.ItemRenderer = AssetManager.LoadAtModule("ArmyCopyBigTeamItemRenderer", "ArmyGroup");
	    mListContent.DataProvider = null;
        mListContent.eventHandler = OnEventHandler;

		EventDelegate.Add(mCloseBtn.onClick, OnClose);
		EventDelegate.Add(mRewardBtn.onClick, OnReward);
		EventDelegate.Add(mExplainBtn.onClick, OnExplain);
		EventDelegate.Add(mCreateRankBtn.onClick, OnCreateRank);
        EventDelegate.Add(mChatBtn.onClick, OnChat);
		EventDelegate.Add(mInviteBtn.onClick, OnInvit);
		EventDelegate.Add(mLeaveBtn.onClick, OnLeave);
		EventDelegate.Add(mRefreshBtn.onClick, OnRefresh);
        EventDelegate.Add(mAutoCheck.onChange, OnAutoCheckChange);
	}

    /// <summary>
    /// Data is committed before List, so the dungeon header is current when CommitList reads mData
    /// for the team size.
    /// </summary>
    void Update()
    {
        if (mInvalidData)
        {
            mInvalidData = false;
            CommitData();
        }

        if (mInvalidList)
        {
            mInvalidList = false;
            CommitList();
        }
    }

	private bool mInvalidData;
	private object mData;
	public object Data {
		set {
			mData = value;
            mInvalidData = true;
		}
	}

	private void CommitData() {
        if(mData != null)
		{
			// mData is expected to be a FamilyFubenListValue; its fuid selects the XmlBpDungeon
			// entry that supplies icon, name, enemy count and coin reward.
			FamilyFubenListValue value = mData as FamilyFubenListValue;
			XmlBpDungeon xbd = XmlModel.Get<XmlBpDungeon>(value.fuid);
			
			mHeroIcon.spriteName = xbd.head_icon;
			mName.text = xbd.name;
            mEnemyNum.text = "[42FF00]Enemy Troops:: " + xbd.army_num_simple + "[-]";
            mSilverNum.text = xbd.coins.ToString();
		}
	}

    private bool mInvalidList;
    private ListCollection mList;
    public ListCollection List
    {
        set
        {
            mList = value;
            mInvalidList = true;
        }
    }

    private void CommitList()
    {
        //数据不为空	
        if (mList != null)
        {
            // An empty list means no teams exist: the empty provider clears the rows, Leave and
            // Auto are hidden, and Create and Refresh are offered.
            if (mList.Count == 0)
            {
                mListContent.DataProvider = mList;
                mLeaveBtn.gameObject.SetActive(false);
                mAutoCheck.gameObject.SetActive(false);
                mCreateRankBtn.gameObject.SetActive(true);
                mRefreshBtn.gameObject.SetActive(true);

                mCreateRankBtn.isEnabled = true;
                return;
            }

            // Only the first entry's type is checked; the rest of the list is treated as the same
            // type.
            if (mList[0] is FamilyBigTeamValue) //大队渲染
            {
                mListContent.ItemRenderer = AssetManager.LoadAtModule("ArmyCopyBigTeamItemRenderer", "ArmyGroup");
                mLeaveBtn.gameObject.SetActive(false);
                mCreateRankBtn.gameObject.SetActive(true);
                mRefreshBtn.gameObject.SetActive(true);
                mCreateRankBtn.gameObject.SetActive(true);
                mAutoCheck.gameObject.SetActive(false);
                mCreateRankBtn.isEnabled = true;
            }
            else if (mList[0] is FamilySmallTeamValue) //小队渲染
            {
                FamilySmallTeamValue val = mList[0] as FamilySmallTeamValue;
                mRefreshBtn.gameObject.SetActive(false);
                // If the first member is the current user, that player gets the auto-fight toggle,
                // a Dismiss label and enabled create and invite buttons; any other member gets a
                // Leave label and disabled buttons.
                if (val.userid == GlobalModel.GetUser().id)
                {
                    mAutoCheck.gameObject.SetActive(true);
                    mLeaveLabel.text = "Dismiss Team";

                    mCreateRankBtn.isEnabled = true;
                    mInviteBtn.isEnabled = true;
                }
                else
                {
                    mAutoCheck.gameObject.SetActive(false);
                    mLeaveLabel.text = "Leave the Team";

                    mCreateRankBtn.isEnabled = false;
                    mInviteBtn.isEnabled = false;
                }

                mListContent.ItemRenderer = AssetManager.LoadAtModule("ArmyCopySmallTeamItemRenderer", "ArmyGroup");
                mLeaveBtn.gameObject.SetActive(true);
                mCreateRankBtn.gameObject.SetActive(false);

                // Each member with pri == 1 gets cur_num set to the list size and max_num to the
                // dungeon's team_num. For example, 3 members with team_num 3 gives 3 >= 3, so with
                // auto on Copy_team_go_fight is raised once and the loop stops.
                for (int i = 0; i < mList.Count; i++)
                {
                    FamilySmallTeamValue member = mList[i] as FamilySmallTeamValue;
                    if (member.pri == 1)
                    {
                        FamilyFubenListValue val1 = mData as FamilyFubenListValue;
                        XmlBpDungeon xbd = XmlModel.Get<XmlBpDungeon>(val1.fuid);
                        member.cur_num = mList.Count;
                        member.max_num = xbd.team_num;
                        //满员自动战斗
                        if (mAutoCheck.value && member.cur_num >= member.max_num)
                        {
                            eventHandler(AppEvent.Copy_team_go_fight);
                            break;
                        }
                    }
                }
            }

            // The renderer was switched above, so the new rows use the matching prefab.
            mListContent.DataProvider = mList;
        }
    }

	private void OnClose()
    {
        AudioManager.PlayButtonSound();
        // The close handler runs first; ArmyCopyWin sets it to GoTimer, so its polling restarts.
        if (mCloseHandler != null) {
            mCloseHandler(mData);
        }
        this.gameObject.SetActive(false);
        // When the panel shows open teams or none, closing only hides it. When it shows a team,
        // closing also dissolves the team if the first member is the current user, or leaves it
        // otherwise.
        if (mList.Count == 0) return;
        if (mList[0] is FamilySmallTeamValue)
        {
            FamilySmallTeamValue val = mList[0] as FamilySmallTeamValue;
            if (val.userid == GlobalModel.GetUser().id)
            {
                eventHandler(AppEvent.Dissolution_copy_team);
            }
            else
            {
                eventHandler(AppEvent.Out_copy_team);
            }
        }
	}

    private EventHandler mCloseHandler;
    public EventHandler CloseHandler
    {
        set
        {
            mCloseHandler = value;
        }
    }

	private void OnReward()
	{
		AudioManager.PlayButtonSound();
		// mData is passed on so the owner can read the dungeon's fuid for the reward list.
		eventHandler(AppEvent.Open_copy_reward_win, mData);
	}
	
	private void OnExplain()
	{
		AudioManager.PlayButtonSound();
		eventHandler(AppEvent.Open_copy_explain_win, mData);
	}
	
	private void OnCreateRank()
	{
        AudioManager.PlayButtonSound();
        FamilyFubenListValue val = mData as FamilyFubenListValue;
        // Sends the dungeon id so the owner can create a team for it.
        eventHandler(AppEvent.Create_copy_team, val.fuid);
	}
	
	private void OnChat()
	{
        AudioManager.PlayButtonSound();
        ChatModel model = ModelManager.GetModel<ChatModel>();
        // The default channel is set before Show, so the chat module opens on the faction channel.
        model.DefaultChannel = (int)ChatType.CHAT_TYPE_FACTION;

        ModuleManager.Show("Chat", ModuleManager.Parent);
        
	}
	
	private void OnInvit()
	{
		AudioManager.PlayButtonSound();
	}
	
	private void OnLeave()
	{
		//离队
        AudioManager.PlayButtonSound();
        // Same rule as OnClose: the first member decides between dismiss and leave. This button is
        // only shown in member mode, where mList[0] is a FamilySmallTeamValue.
        FamilySmallTeamValue val = mList[0] as FamilySmallTeamValue;
        if (val.userid == GlobalModel.GetUser().id)
        {
            eventHandler(AppEvent.Dissolution_copy_team);
        }
        else
        {
            eventHandler(AppEvent.Out_copy_team);
        }
	}
	
	private void OnRefresh()
	{
        AudioManager.PlayButtonSound();
        eventHandler(AppEvent.Refresh_copy_team_win);
	}

    /// <summary>
    /// Forwards only join and go-fight requests from list rows to the owner, with their data; any
    /// other row event is dropped.
    /// </summary>
    private void OnEventHandler(string type, object data)
    {
        switch (type)
        {
            case AppEvent.Join_copy_team:
                eventHandler(AppEvent.Join_copy_team, data);
                break;
            case AppEvent.Copy_team_go_fight:
                eventHandler(AppEvent.Copy_team_go_fight, data);
                break;
            default:
                break;
        }
    }

    private void OnAutoCheckChange()
    {

        // Unticking does nothing; ticking reruns the same full-team check as CommitList, so a team
        // that is already full starts fighting at once.
        if (!mAutoCheck.value)
            return ;

        if (mList[0] is FamilySmallTeamValue)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                FamilySmallTeamValue val = mList[i] as FamilySmallTeamValue;
                if (val.pri == 1)
                {
                    FamilyFubenListValue val1 = mData as FamilyFubenListValue;
                    XmlBpDungeon xbd = XmlModel.Get<XmlBpDungeon>(val1.fuid);
                    val.cur_num = mList.Count;
                    val.max_num = xbd.team_num;
                    //满员自动战斗
                    if (mAutoCheck.value && val.cur_num >= val.max_num)
                    {
                        eventHandler(AppEvent.Copy_team_go_fight);
                        break;
                    }
                }
            }
        }

 
    }
}
