/*
 * Shows the after-signup fight screen from FightingModel.mFightingInfoVO: both players' heads,
 * power and bonus labels, their chip lists, a countdown with a progress bar sized by the remaining
 * time, and the daily reward list. Start finds the widgets, wires clicks and model observers, then
 * refreshes if data is already loaded, and each FightingInitResult notice repeats that refresh.
 * CommitData redraws every part from the model. The countdown keeps its own copy of ttime, ticks
 * it down through UpdateManager and, at zero, asks the model for fresh data, which comes back as
 * FightingInitResult. Bonus requests come back as FightingAddResult and redraw only the left bonus
 * label and the bonus button.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingAfterController : UIScriptBehaviour
{
	private UIButton getFightAddBtn;
	private UILabel getFightAddLabel;
	private UISprite iconSprite;
	private UILabel iconLabel;
	
	private UIScrollView leftChipScrollView;
	private UIScrollView rightChipScrollView;
	
	private UIListContent mLeftChipListContent;
	private UIListContent mRightChipListContent;
	
	private UISprite leftHeadBorder;
	private UISprite leftHeadIcon;
	private UILabel leftHeadName;
	private UILabel leftAddLabel;
	
	private UISprite rightHeadBorder;
	private UISprite rightHeadIcon;
	private UILabel rightHeadName;
	private UILabel rightAddLabel;
	
	private UILabel leftFightNumLabel;
	private UILabel rightFightNumLabel;
	
	private UISprite leftPoint;
	private UISprite rightPoint;
	
	private UISprite leftMan;
	private UISprite rightMan;
	
	private UISprite progress;
	
	private UILabel todayWinLabel;
	private UILabel nextTimeLabel;
	
	private UIButton todayFightButton;
	
	private UIScrollView scrollView;
	
	private GameObject fightingTodayInfoWinGO;
	private GameObject fightingTodayDescWinGO;
	
	private UIListContent mListContent;
	
	private UIButton descButton;
	private UIButton lootButton;
	
	/// <summary>
	/// Set in initEvent; every handler reads mFightingInfoVO through it, so no handler may run
	/// before initEvent.
	/// </summary>
	private FightingModel mModel;
	/// <summary>
	/// initView must run first because initEvent hooks clicks onto the widgets it finds, and
	/// initEvent must come before initData because it assigns mModel.
	/// </summary>
	protected override void Start()
	{
		initView();
		initEvent();
		initData();
		base.Start();
	}
	
	private void initView()
	{
		getFightAddBtn = UnityHelper.GetButton(transform, "FightingMain/Background/GetFightAdd");
		getFightAddLabel = UnityHelper.GetLabel(transform, "FightingMain/Background/GetFightAdd/GetFightAddLabel");
		iconSprite = UnityHelper.GetSprite(transform, "FightingMain/Background/GetFightAdd/Icon");
		iconLabel = UnityHelper.GetLabel(transform, "FightingMain/Background/GetFightAdd/Icon/IconLabel");
		
		leftChipScrollView = UnityHelper.Get<UIScrollView>(transform, "FightingInfo/Left/LeftChip/ScrollView");
		rightChipScrollView = UnityHelper.Get<UIScrollView>(transform, "FightingInfo/Right/RightChip/ScrollView");
		
		leftHeadBorder = UnityHelper.GetSprite(transform, "FightingInfo/Left/LeftHead/Border");
		leftHeadIcon = UnityHelper.GetSprite(transform, "FightingInfo/Left/LeftHead/Icon");
		leftHeadName = UnityHelper.GetLabel(transform, "FightingInfo/Left/LeftHead/Name/NameLabel");
		leftAddLabel = UnityHelper.GetLabel(transform, "FightingInfo/Left/LeftAddLabel");
		
		rightHeadBorder = UnityHelper.GetSprite(transform, "FightingInfo/Right/RightHead/Border");
		rightHeadIcon = UnityHelper.GetSprite(transform, "FightingInfo/Right/RightHead/Icon");
		rightHeadName = UnityHelper.GetLabel(transform, "FightingInfo/Right/RightHead/Name/NameLabel");
		rightAddLabel = UnityHelper.GetLabel(transform, "FightingInfo/Right/RightAddLabel");
		
		leftFightNumLabel = UnityHelper.GetLabel(transform, "FightingMain/Background/Left/LeftFightNum/LeftFightNumLabel");
		rightFightNumLabel = UnityHelper.GetLabel(transform, "FightingMain/Background/Right/RightFightNum/RightFightNumLabel");
		
		leftPoint = UnityHelper.GetSprite(transform, "FightingMain/Background/Progress/LeftPoint");
		rightPoint = UnityHelper.GetSprite(transform, "FightingMain/Background/Progress/RightPoint");
		
		leftMan = UnityHelper.GetSprite(transform, "FightingMain/Background/Progress/LeftMan");
		rightMan = UnityHelper.GetSprite(transform, "FightingMain/Background/Progress/RightMan");
		
		progress = UnityHelper.GetSprite(transform, "FightingMain/Background/Progress/Foreground");
		
		todayWinLabel = UnityHelper.GetLabel(transform, "FightingMain/Background/TodayWinLabel");
		nextTimeLabel = UnityHelper.GetLabel(transform, "FightingMain/Background/NextTimeLabel");
		
		todayFightButton = UnityHelper.GetButton(transform, "FightingMain/Background/TodayFightButton");
		
		scrollView = UnityHelper.Get<UIScrollView>(transform, "FightingReward/ScrollView");
		
		descButton = UnityHelper.GetButton(transform, "FightingReward/DescButton");
		lootButton = UnityHelper.GetButton(transform, "FightingReward/LootButton");
		
		// The reward list and the two chip lists each have a UIListContent under their scroll
		// view; giving each one an item prefab here lets CommitData fill them just by setting
		// DataProvider.
		mListContent = scrollView.GetComponentInChildren<UIListContent>();
		mListContent.ItemRenderer = AssetManager.LoadAtModule("FightingBoxItemRenderer", "Fighting");
		
		mLeftChipListContent = leftChipScrollView.GetComponentInChildren<UIListContent>();
		mLeftChipListContent.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
		
		mRightChipListContent = rightChipScrollView.GetComponentInChildren<UIListContent>();
		mRightChipListContent.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
	}
	
	private void initEvent()
	{
		// Head icons use UIEventListener rather than UIButton, so their handlers receive the
		// clicked GameObject.
		UIEventListener.Get(leftHeadIcon.gameObject).onClick = OnCheckLeftUser;
		UIEventListener.Get(rightHeadIcon.gameObject).onClick = OnCheckRightUser;
		
		EventDelegate.Add(getFightAddBtn.onClick, OnGetFightAdd);
		EventDelegate.Add(todayFightButton.onClick, OnTodayFight);
		
		EventDelegate.Add(descButton.onClick, OnLookDesc);
		EventDelegate.Add(lootButton.onClick, OnLookLootInfo);
		
		mModel = ModelManager.GetModel<FightingModel>();
		// initData doubles as the FightingInitResult handler, so each fresh server reply redraws
		// the whole screen.
		mModel.AddObserver("FightingInitResult", initData);
		mModel.AddObserver("FightingAddResult", OnFightingAddResult);
	}
	
	/// <summary>
	/// Refreshes only once the model holds fight data; before the first server reply
	/// mFightingInfoVO is null and nothing is drawn.
	/// </summary>
	private void initData(object data = null)
	{
		if(mModel.mFightingInfoVO != null)
		{
			InvalidNow();
		}
	}
	
	private void OnGetFightAdd()
	{
		// A negative ttime marks the day's battle as over, the same case CommitData labels "Battle
		// has ended.", so no bonus request is sent.
		if(mModel.mFightingInfoVO.info.ttime < 0)
		{
			LabelAlert.Show("Today’s battle has ended.，Cannot receive attribute bonus.！");
			return;
		}
		if (mModel != null)
		{
			// The reply is handled by FightingModel.FightingAddCallback, which raises
			// FightingAddResult and lands in OnFightingAddResult.
			mModel.DoInitializeFightingAdd();
		}
	}
	
	/// <summary>
	/// Converts each attacker chip through ToValueByBID for the goods renderer; with an empty chip
	/// array the list keeps whatever DataProvider it had before.
	/// </summary>
	private void OnShowLeftChip()
	{
		if (mModel.mFightingInfoVO.info.akinfo.chip.Length > 0)
		{
			ListCollection mListCollection = new ListCollection();
			foreach (ResourceValue item in mModel.mFightingInfoVO.info.akinfo.chip)		
			{
				mListCollection.Add(item.ToValueByBID());
			}
			mLeftChipListContent.DataProvider = mListCollection;
		}
	}
	
	/// <summary>
	/// Same as OnShowLeftChip, but reads the defender side (dfinfo).
	/// </summary>
	private void OnShowRightChip()
	{
		if (mModel.mFightingInfoVO.info.dfinfo.chip.Length > 0)
		{
			ListCollection mListCollection = new ListCollection();
			foreach (ResourceValue item in mModel.mFightingInfoVO.info.dfinfo.chip)		
			{
				mListCollection.Add(item.ToValueByBID());
			}
			mRightChipListContent.DataProvider = mListCollection;
		}
	}
	
	private void OnTodayFight()
	{
		// The model rebuilds this list on every init reply; a null or empty list means there are
		// no rows to show, so only an alert appears.
		if (mModel.mFightingBattleListContent == null || mModel.mFightingBattleListContent.Count <= 0)
		{
			LabelAlert.Show("You have not fought today.！");
			return;
		}
		// The field stops a second copy from opening; only the close handler clears it, so after
		// closing, the next click builds a new window.
		if (fightingTodayInfoWinGO == null)
		{
			GameObject fightingTodayInfoWin = AssetManager.LoadAtModule("FightingTodayInfoWin", "Fighting");
			fightingTodayInfoWinGO = Instantiate(fightingTodayInfoWin) as GameObject;
			fightingTodayInfoWinGO.transform.parent = transform;
			fightingTodayInfoWinGO.transform.localScale = Vector3.one;
			
			FightingTodayInfoWin fightingTodayInfoWinScript = fightingTodayInfoWinGO.GetComponent<FightingTodayInfoWin>();
			// FightingTodayInfoWin calls this handler to close, letting this controller destroy
			// the window and reset its reference.
			fightingTodayInfoWinScript.closeEventHandler = new VoidEventHandler(fightingTodayInfoWinCloseHandler);
		}
	}
	
	private void fightingTodayInfoWinCloseHandler()
	{
		if (fightingTodayInfoWinGO != null)
		{
			Destroy(fightingTodayInfoWinGO);
			fightingTodayInfoWinGO = null;
		}
	}
	
	/// <summary>
	/// Unlike the other two popups, this one is created anew on every click, keeps no reference and
	/// is parented to this object's parent; FightingDescription destroys itself when closed.
	/// </summary>
	private void OnLookDesc()
	{
		GameObject fightingDescription = AssetManager.LoadAtModule("FightingDescription", "Fighting");
		GameObject fightingDescipGO = Instantiate(fightingDescription) as GameObject;
		fightingDescipGO.transform.parent = transform.parent;
		fightingDescipGO.transform.localScale = Vector3.one;
		fightingDescipGO.transform.localPosition = new Vector3(0,0,0);
	}
	
	/// <summary>
	/// Opens the mail list popup only once; FightingTodayDescWin requests its own data on start and
	/// reports closing through closeEventHandler.
	/// </summary>
	private void OnLookLootInfo()
	{
		if (fightingTodayDescWinGO == null)
		{
			GameObject fightingTodayDescWin = AssetManager.LoadAtModule("FightingTodayDescWin", "Fighting");
			fightingTodayDescWinGO = Instantiate(fightingTodayDescWin) as GameObject;
			fightingTodayDescWinGO.transform.parent = transform;
			fightingTodayDescWinGO.transform.localScale = Vector3.one;
			
			FightingTodayDescWin fightingTodayDescWinScript = fightingTodayDescWinGO.GetComponent<FightingTodayDescWin>();
			fightingTodayDescWinScript.closeEventHandler = new VoidEventHandler(fightingTodayDescWinCloseHandler);
		}
	}
	
	private void fightingTodayDescWinCloseHandler()
	{
		if (fightingTodayDescWinGO != null)
		{
			Destroy(fightingTodayDescWinGO);
			fightingTodayDescWinGO = null;
		}
	}
	
	private void OnCheckLeftUser(GameObject go)
	{
		Logger.Log("Check Left-hand Player Information");
		// A userid of zero or less means there is no player to look up, so the click does nothing.
		if (mModel.mFightingInfoVO.info.akinfo.info.userid > 0)
		{
			CheckFormationPopup.Show(mModel.mFightingInfoVO.info.akinfo.info.userid);
		}
	}
	
	private void OnCheckRightUser(GameObject go)
	{
		Logger.Log("Check Right-hand Player Information");
		if (mModel.mFightingInfoVO.info.dfinfo.info.userid > 0)
		{
			CheckFormationPopup.Show(mModel.mFightingInfoVO.info.dfinfo.info.userid);
		}
	}
	
	/// <summary>
	/// FightingAddCallback has already stored the new left attribute and raised costnum, so only
	/// the left bonus label and the bonus button price need redrawing.
	/// </summary>
	private void OnFightingAddResult(object data)
	{
		SetLeftAddData();
		SetAddState();
	}
	
	/// <summary>
	/// Reads mFightingInfoVO without a null check, so it relies on initData invalidating only once
	/// data exists; the hero table must also have rows for both heroid values.
	/// </summary>
	protected override void CommitData()
	{
		GameObject headIcon = AssetManager.LoadAtCommon("HeadIcon");
		GameObject commonGameObject = AssetManager.LoadAtCommon("Controls");
		UIAtlas headIconAtlas = headIcon.GetComponent<UIAtlas>();
		UIAtlas commonAtlas = commonGameObject.GetComponent<UIAtlas>();
		
		XmlHero leftHeroInfo = XmlModel.Get<XmlHero>(mModel.mFightingInfoVO.info.akinfo.info.heroid);
		leftHeadBorder.atlas = commonAtlas;
		// The frame sprite name comes from hero quality; quality 3 gives "hero_frame_3".
		leftHeadBorder.spriteName = "hero_frame_" + leftHeroInfo.quality;
		leftHeadIcon.atlas = headIconAtlas;
		leftHeadIcon.spriteName = leftHeroInfo.head_icon;
		leftHeadName.text = mModel.mFightingInfoVO.info.akinfo.info.nickname;
		leftFightNumLabel.text = mModel.mFightingInfoVO.info.akinfo.info.power.ToString();
		
		XmlHero rightHeroInfo = XmlModel.Get<XmlHero>(mModel.mFightingInfoVO.info.dfinfo.info.heroid);
		rightHeadBorder.atlas = commonAtlas;
		rightHeadBorder.spriteName = "hero_frame_" + rightHeroInfo.quality;
		rightHeadIcon.atlas = headIconAtlas;
		rightHeadIcon.spriteName = rightHeroInfo.head_icon;
		rightHeadName.text = mModel.mFightingInfoVO.info.dfinfo.info.nickname;
		rightFightNumLabel.text = mModel.mFightingInfoVO.info.dfinfo.info.power.ToString();
		
		// The bracketed hex codes are NGUI colour tags: the text is yellow and the win count is
		// green.
		todayWinLabel.text = "[ffff00]Today’s wins：[00ff00]" + mModel.mFightingInfoVO.info.win+"[ffff00] Battle";
		// ttime selects one of three states: positive starts the countdown and sizes the progress
		// bar, negative means the battle has ended, and zero means it is under way.
		if (mModel.mFightingInfoVO.info.ttime > 0)
		{
			nextTimeLabel.text = "Time till next battle：\n" + TimeHelper.GetString(mModel.mFightingInfoVO.info.ttime);
			StarMopUpTimer();
			StarProgress();
		}
		else if (mModel.mFightingInfoVO.info.ttime < 0)
		{
			nextTimeLabel.text = "Battle has ended.";
		}
		else
		{
			nextTimeLabel.text = "In battle...";
		}
		// These calls run in every state, so chips, bonuses, the bonus button and rewards still
		// show after the battle has ended.
		OnShowLeftChip();
		OnShowRightChip();
		SetLeftAddData();
		SetRightAddData();
		SetAddState();
		SetReward();
	}
	
	/// <summary>
	/// Countdown copy of info.ttime that the timer decrements, leaving the model's value as it was
	/// received.
	/// </summary>
	int ttime;
	private void StarMopUpTimer()
	{
		ttime = mModel.mFightingInfoVO.info.ttime;
		// Adds the handler to UpdateManager's timer list; each call of the handler removes one
		// unit from ttime.
		UpdateManager.GetInstance().AddTimerHandler(new VoidEventHandler(StarMopUpTimerHandler));
	}
	
	/// <summary>
	/// Example: with ttime 2, the next two calls show 1 and then 0, and the call after that finds 0
	/// and stops the timer.
	/// </summary>
	private void StarMopUpTimerHandler()
	{
		if (ttime > 0)
		{
			ttime --;
			nextTimeLabel.text = "Time till next battle：\n" + TimeHelper.GetString(ttime);
		}
		else
		{
			StopMopUpTimer();
		}
	}

	private void StopMopUpTimer()
	{
		// A new delegate over the same method and instance compares equal to the one added in
		// StarMopUpTimer under .NET delegate equality.
		UpdateManager.GetInstance().RemoveTimerHandler(new VoidEventHandler(StarMopUpTimerHandler));
		nextTimeLabel.text = "In battle...";

		if (mModel != null)
		{
			// Asks for fresh data with active 0; the reply comes back as FightingInitResult and
			// initData redraws the screen, which can start a new countdown.
			mModel.DoInitializeFighting();
		}
	}
	
	/// <summary>
	/// The label is hidden when the attacker has no attribute or its type is 0 or below. num_type 2
	/// inserts a percent sign: value 5 shows "Extra Bonus：+5%" then the display text, while other
	/// types show "+5" then the display text.
	/// </summary>
	private void SetLeftAddData()
	{
		if (mModel.mFightingInfoVO.info.akinfo.attribute != null && mModel.mFightingInfoVO.info.akinfo.attribute.type > 0)
		{
			leftAddLabel.gameObject.SetActive(true);
			
			FightingAttributeVO fightingAttribute = mModel.mFightingInfoVO.info.akinfo.attribute;
			XmlNumericBaseCell numericBaseInfo = XmlModel.Get<XmlNumericBaseCell>(fightingAttribute.type);
			
			if (numericBaseInfo.num_type == 2)
			{
				leftAddLabel.text = "Extra Bonus：+" + fightingAttribute.value + "%" + numericBaseInfo.display;
			}
			else
			{
				leftAddLabel.text = "Extra Bonus：+" + fightingAttribute.value + numericBaseInfo.display;
			}
		}
		else
		{
			leftAddLabel.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Mirror of SetLeftAddData for the defender's attribute.
	/// </summary>
	private void SetRightAddData()
	{
		if (mModel.mFightingInfoVO.info.dfinfo.attribute != null && mModel.mFightingInfoVO.info.dfinfo.attribute.type > 0)
		{
			rightAddLabel.gameObject.SetActive(true);
			
			FightingAttributeVO fightingAttribute = mModel.mFightingInfoVO.info.dfinfo.attribute;
			XmlNumericBaseCell numericBaseInfo = XmlModel.Get<XmlNumericBaseCell>(fightingAttribute.type);
			
			if (numericBaseInfo.num_type == 2)
			{
				rightAddLabel.text = "Extra Bonus：+" + fightingAttribute.value + "%" + numericBaseInfo.display;
			}
			else
			{
				rightAddLabel.text = "Extra Bonus：+" + fightingAttribute.value + numericBaseInfo.display;
			}
		}
		else
		{
			rightAddLabel.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// costnum counts bonuses already taken. At zero the button shows a centred "Obtain Bonus" with
	/// no price; above zero it reads "Refresh bonus", raised to make room for the price icon below
	/// it.
	/// </summary>
	private void SetAddState()
	{
		if (mModel.mFightingInfoVO.info.akinfo.costnum > 0)
		{
			getFightAddLabel.text = "Refresh bonus";
			getFightAddLabel.transform.localPosition = new Vector3(0, 14, 0);
			
			// The next price comes from the row keyed costnum + 1, so after 2 bonuses row 3 is
			// used. If no such row exists, the table's last row is used instead, so the price
			// stops changing past the end of the table.
			XmlFightdayAttribute fightingDayAttribute = XmlModel.Get<XmlFightdayAttribute>(mModel.mFightingInfoVO.info.akinfo.costnum + 1);
			if (fightingDayAttribute == null)
			{
				List<XmlFightdayAttribute> fightingDayAttributeList = XmlModel.GetAll<XmlFightdayAttribute>();
				fightingDayAttribute = fightingDayAttributeList[fightingDayAttributeList.Count-1];
			}
			iconSprite.gameObject.SetActive(true);
			// The cost string is parsed as type,id,count by FightingModel.GetResourceValue.
			ItemValue resourceValue1 = mModel.GetResourceValue(fightingDayAttribute.cost);
			// Only these two ids get a price icon, each at its own x offset; any other id falls
			// back to the label-only "Obtain Bonus" layout.
			if (resourceValue1.id == 99901)
			{
				iconSprite.spriteName = "coin_silver";
				iconSprite.transform.localPosition = new Vector3(-37, -13, 0);
				iconLabel.text = resourceValue1.count.ToString();
			}
			else if (resourceValue1.id == 99902)
			{
				iconSprite.spriteName = "gold";
				iconSprite.transform.localPosition = new Vector3(-19, -13, 0);
				iconLabel.text = resourceValue1.count.ToString();
			}
			else
			{
				getFightAddLabel.text = "Obtain Bonus";
				getFightAddLabel.transform.localPosition = new Vector3(0, 0, 0);
				iconSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			getFightAddLabel.text = "Obtain Bonus";
			getFightAddLabel.transform.localPosition = new Vector3(0, 0, 0);
			iconSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// One full span per tact value, indexed by tact - 1, so tact is expected to be 1 to 3.
	/// </summary>
	private float[] stateTime = new float[]{43200, 21600, 14400};
	private void StarProgress()
	{
		// With tact 0 or below, the bar and markers keep their current layout.
		if (mModel.mFightingInfoVO.info.tact > 0)
		{
			// The float divisor keeps the fraction. Example: tact 1 and ttime 21600 give 0.5, so
			// the bar is 250 wide, the points sit at x -125 and 125, and the figures at -175 and
			// 175; the smaller ttime is, the closer they sit to the centre.
			float floatCount = mModel.mFightingInfoVO.info.ttime / stateTime[mModel.mFightingInfoVO.info.tact - 1];
			progress.width = (int)(500 * floatCount);
			leftPoint.transform.localPosition = new Vector3(-(250 * floatCount), -80, 0);
			leftMan.transform.localPosition = new Vector3(-(150 * floatCount) - 100, 15, 0);
			rightPoint.transform.localPosition = new Vector3(250 * floatCount, -80, 0);
			rightMan.transform.localPosition = new Vector3(150 * floatCount + 100, 15, 0);
		}
	}
	
	/// <summary>
	/// Lists every XmlFightDayAward row in table order; FightingBoxItemRenderer draws each row.
	/// </summary>
	private void SetReward()
	{
		List<XmlFightDayAward> fightDayAwardList = XmlModel.GetAll<XmlFightDayAward>();
		int count = fightDayAwardList.Count;
		ListCollection mListCollection = new ListCollection();
		for(int i=0;i<count;i++)
		{
			mListCollection.Add(fightDayAwardList[i]);
		}
		mListContent.DataProvider = mListCollection;
	}
	
	/// <summary>
	/// Removes both observers and the countdown handler so the model and UpdateManager stop calling
	/// into a destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		if (mModel != null)
		{
			mModel.RemoveObserver("FightingInitResult", initData);
			mModel.RemoveObserver("FightingAddResult", OnFightingAddResult);
		}
		UpdateManager.GetInstance().RemoveTimerHandler(new VoidEventHandler(StarMopUpTimerHandler));
	}
}
