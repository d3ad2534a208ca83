/*
 * Drives the dungeon screen. It sizes a scrolling list to the screen height and fills it from a
 * shared DungeonModel with story, elite or event dungeons, depending on which of three toggles is
 * on. When a list item fires an event, it opens child windows (a map, an elite fight panel, a farm
 * panel) under its own transform. Requests go out through the model's Do* methods, and the answers
 * come back as the named notifications registered in Start, so most list redraws happen in those
 * callbacks. The model's OpenID, EliteOpenID and TabType act as one-shot jump requests that are
 * read and then reset to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonController : MonoBehaviour
{
	public UISprite listBackground;
	public UIToggle tabGeneral; 
	public UIToggle tabElite;
	public UIToggle tabActivity;
	public UIPanel scrollView;
	public UIPanel dungeonCountPanel;
	public UILabel dungeonCount;
	public UIButton dungeonEliteAddCount;
	public UISprite eliteRedPoint;
	public UISprite activityRedPoint;
	
	private GameObject dungeonMapGO;
	private GameObject dungeonEliteFightGO;
	private GameObject dungeonFarmFightGO;
	private UIListContent mListContent;
	private DungeonModel mModel;
	/// <summary>
	/// 1 for story, 2 for elite, 3 for event; it is set only after a tab passes its level check, so
	/// a refused tab can switch the toggle group back to the last allowed one.
	/// </summary>
	private int _curTabIndex;
	
	private void Start () 
	{
		// The clip keeps its designed x and width but takes its height from the screen, RealHeight
		// minus 420, centred at minus half of that so the top edge stays at 0; for example,
		// RealHeight 1280 gives height 860 and centre y -430.
		Vector4 scrollViewClipRegion = new Vector4();
		Vector4 scrollViewClip = scrollView.baseClipRegion;
		scrollViewClipRegion.x = scrollViewClip.x;
		scrollViewClipRegion.z = scrollViewClip.z;
		scrollViewClipRegion.w = Config.RealHeight - 420;
		scrollViewClipRegion.y = -scrollViewClipRegion.w / 2f;
		scrollView.baseClipRegion = scrollViewClipRegion;
		// The background gets the same height as the clip region so it matches the visible list.
		listBackground.height = (int)(Config.RealHeight - 420);
		mListContent = scrollView.gameObject.GetComponentInChildren<UIListContent>();
		mListContent.ItemRenderer = AssetManager.LoadAtModule("DungeonsItemRenderer","Dungeon");
		// Item renderers report clicks through OnTriggerEvent with a type string and the item's
		// data object.
		mListContent.eventHandler = new TypeEventHandler(OnTriggerEvent);
		
		mModel = ModelManager.GetModel<DungeonModel>();
		// OnDestroy removes each of these names with the same handler, so additions here need a
		// matching removal there.
		mModel.AddObserver("GeneralDungeonResult",OnGeneralDungeonResult);
		mModel.AddObserver("EliteDungeonResult",OnEliteDungeonResult);
		mModel.AddObserver("GeneralDungeonFightSuccess",OnUpdateFightSuccess);
		mModel.AddObserver("GeneralDungeonGetBoxRewardSuccess",OnUpdateGetBoxRewardSuccess);
		mModel.AddObserver("EliteDungeonFightSuccess",OnUpdateEliteDungeonFightSuccess);
		mModel.AddObserver("EliteDungeonOpen",OnUpdateEliteDungeonOpen);
		mModel.AddObserver("ActivityDungeonResult",OnActivityDungeonResult);
		mModel.AddObserver("GetFubenPreBuy",OnGetFubenPreBuy);
		mModel.AddObserver("GeneralDungeonUpdate",OnGeneralDungeonUpdate);
		
		// The layout's tabs are one group that opens on the story dungeons.
		tabGeneral.group = tabElite.group = tabActivity.group = 1;
		// The onChange delegates are added after this line, so this initial selection does not run
		// OnTabGeneral.
		tabGeneral.value = true;
		EventDelegate.Add(tabGeneral.onChange, OnTabGeneral);
		EventDelegate.Add(tabElite.onChange, OnTabElite);
		EventDelegate.Add(tabActivity.onChange, OnTabActivity);
		EventDelegate.Add(dungeonEliteAddCount.onClick,OnClickEliteAddCount);
		
		// InitializeData relies on mModel and the observers above already being in place.
		InitializeData();
	}
	
	private void OnDestroy()
	{
		if(mModel!=null)
		{
			mModel.RemoveObserver("GeneralDungeonResult",OnGeneralDungeonResult);
			mModel.RemoveObserver("EliteDungeonResult",OnEliteDungeonResult);
			mModel.RemoveObserver("GeneralDungeonFightSuccess",OnUpdateFightSuccess);
			mModel.RemoveObserver("GeneralDungeonGetBoxRewardSuccess",OnUpdateGetBoxRewardSuccess);
			mModel.RemoveObserver("EliteDungeonFightSuccess",OnUpdateEliteDungeonFightSuccess);
			mModel.RemoveObserver("EliteDungeonOpen",OnUpdateEliteDungeonOpen);
			mModel.RemoveObserver("ActivityDungeonResult",OnActivityDungeonResult);
			mModel.RemoveObserver("GetFubenPreBuy",OnGetFubenPreBuy);
			mModel.RemoveObserver("GeneralDungeonUpdate",OnGeneralDungeonUpdate);
			
			// Clearing both jump ids means a request left over from this visit cannot open a
			// dungeon when the screen is next built.
			mModel.OpenID = 0;
			mModel.EliteOpenID = 0;
			mModel = null;
		}
		
		if(tabGeneral!=null)
		{
			EventDelegate.Remove(tabGeneral.onChange, OnTabGeneral);
		}
		
		if(tabElite!=null)
		{
			EventDelegate.Remove(tabElite.onChange, OnTabElite);
		}
		
		if(tabActivity!=null)
		{
			EventDelegate.Remove(tabActivity.onChange, OnTabActivity);
		}
		
		if(dungeonEliteAddCount!=null)
		{
			EventDelegate.Remove(dungeonEliteAddCount.onClick,OnClickEliteAddCount);
		}
	}

	
	/// <summary>
	/// 界面数据初始化
	/// </summary>
	private void InitializeData()
	{
		// Sweep data is always requested; elite data (from level 15) and event data (from level
		// 25) are requested only when entry 13 of ext_icon is 1, and otherwise both tab red dots
		// are hidden.
		mModel.DoDungeonSweepData();
		
		if(GlobalModel.GetUser().ext_icon[13] == 1)
		{
			if(GlobalModel.GetUser().level >= 15)
				mModel.DoInitializeEliteDungeon();
			
			if(GlobalModel.GetUser().level >= 25)
			{
				mModel.DoGetActivityFuben();
			}
		}
		else
		{
			eliteRedPoint.gameObject.SetActive(false);
			activityRedPoint.gameObject.SetActive(false);
		}
		
		// A pending OpenID with the story list already loaded opens that dungeon's map at once,
		// with an alert if the id is not in the list; the id is reset either way so it acts only
		// once.
		if(mModel.OpenID!=0 && mModel.mGeneralDungeonList.Count>0)
		{
			FubenDungeonListVO tempVO = mModel.GetDungeonData(mModel.OpenID);
			if(tempVO != null)
			{
				OnTriggerEvent("GeneralDungeon",tempVO);
			}
			else
			{
				LabelAlert.Show("You haven’t met the requirement to open this dungeon.！");
			}
			mModel.OpenID = 0;
		} 
	}
	
	/// <summary>
	/// 切换到普通副本
	/// </summary>
	private void OnTabGeneral()
	{
		// onChange also fires for the toggle being turned off, so each tab handler acts only when
		// its own toggle is on.
		if(tabGeneral.value)
		{
			AudioManager.GetInstance().PlaySound("normal_button");
			_curTabIndex = 1;
			dungeonCountPanel.gameObject.SetActive(false);
			// A loaded story list is shown straight away with animation; otherwise it is
			// requested, and the GeneralDungeonResult notification shows it later.
			if(mModel.mGeneralDungeonList.Count>0)
			{
				OnGeneralDungeonResult(true);
			}
			else
			{
				mModel.DoInitializeGeneralDungeon();
			}
			mModel.mCurDungeonType = 1;
		}
	}
	
	/// <summary>
	/// 切换到精英副本
	/// </summary>
	private void OnTabElite()
	{
		if(tabElite.value)
		{
			AudioManager.GetInstance().PlaySound("normal_button");
			// Below level 15 the tab is refused and the group is set back to the tab still
			// recorded in _curTabIndex, since that field has not changed yet.
			if(GlobalModel.GetUser().level < 15)
			{
				LabelAlert.Show("Elite dungeon requires15Open for Lv.！");
                if (_curTabIndex == 1)
                {
                    tabGeneral.value = true;
                }
                if (_curTabIndex == 2)
                {
                    tabElite.value = true;
                }
                return;    
			}
			
			_curTabIndex = 2;
			dungeonCountPanel.gameObject.SetActive(true);
			// Cached elite data is redrawn with animation; a fresh request is drawn later by
			// OnEliteDungeonResult without animation.
			if(mModel.mEliteDungeonList.Count>0)
			{
				SetEliteData(true);
			}
			else
            {
                mModel.DoInitializeEliteDungeon();
            }
            mModel.mCurDungeonType = 2;    
		}
       
	}
	
	/// <summary>
	/// 切换到活动副本
	/// </summary>
	private void OnTabActivity()
	{
		if(tabActivity.value)
		{
			AudioManager.GetInstance().PlaySound("normal_button");
			// Same level gate as the elite tab, at 25, restoring the previously recorded tab.
			if(GlobalModel.GetUser().level < 25)
			{
				LabelAlert.Show("Event dungeon needs25Open for Lv.！");
				if(_curTabIndex == 1)
				{
					tabGeneral.value = true;
				}
				else if(_curTabIndex == 2)
				{
					tabElite.value = true;
				}
				return;	
			}
			
			_curTabIndex = 3;
			dungeonCountPanel.gameObject.SetActive(false);
			// Cached event data is shown without the entry animation; a fresh load is drawn by
			// OnActivityDungeonResult.
			if(mModel.mActivityDungeonList.Count>0)
			{
				mListContent.DataProvider = mModel.mActivityDungeonList;
			}
			else
            {
                mModel.DoGetActivityFuben();
            }
            mModel.mCurDungeonType = 3;  	
		}
	}
	
	/// <summary>
	/// 事件触发
	/// </summary>
	private void OnTriggerEvent(string type, object data)
	{

		// The list calls this with one of four type strings, and any other type is ignored.
		if(mModel ==null)
		{
			Alert.Show("DungeonController code:120 Error!","",1,null,null);
			return;
		}
		
		if(type == "EliteDungeon")
		{
			EnterEliteDungeon((FubenEliteListVO)data);
		}
		else if(type == "GeneralDungeon")
		{
			FubenDungeonListVO voData = (FubenDungeonListVO)data;
			XmlDungeon xmlData = XmlModel.Get<XmlDungeon>(voData.dungeon_id);
			// A story dungeon opens only if it is flagged open and the user's level reaches
			// level_limit1 from its XML row; otherwise its mission_show_name text is shown as the
			// reason.
			if(voData.is_open == 1 && GlobalModel.GetUser().level >= xmlData.level_limit1)
			{
				// The model records the entry before the map window is shown.
				mModel.EnterDungeonMap(voData);
				EnterGeneralDungeon(voData);
			}
			else
			{
				LabelAlert.Show(xmlData.mission_show_name);
			}
			
			Logger.Log("Enter normal dungeon："+xmlData.name);
		}
		else if(type == "ActivityDungeon")
		{
			FubenActivityListVO actFubenData = (FubenActivityListVO)data;
			XmlActivityDungeon xmlData = XmlModel.Get<XmlActivityDungeon>(actFubenData.dungeon_id);
			GlobalModel gModel = ModelManager.GetModel<GlobalModel>() as GlobalModel;
			DirectValue mCountBuff = gModel.GetDirectByID(12086);
			
			// With proc above 0, id 250003 opens the farm window and other ids are challenged at
			// once. With proc 0, 250003 still opens the farm window when the looked-up direct
			// value exists and its num is above 0; every other case goes to buying attempts.
			if(actFubenData.proc > 0)
			{
				if(actFubenData.dungeon_id == 250003)
					OpenActivityDungeonFarm(actFubenData.dungeon_id);
				else
					mModel.DoChallengeActivityNpc(actFubenData.dungeon_id);	//根据剩余次数挑战
			}
			else
			{
				if(mCountBuff != null)
				{
					if(mCountBuff.num>0 && actFubenData.dungeon_id == 250003)
						OpenActivityDungeonFarm(actFubenData.dungeon_id);
					else
						BuyActivityDungeonCount(actFubenData.dungeon_id);				
				}
				else
				{
					BuyActivityDungeonCount(actFubenData.dungeon_id);
				}
			}
			
			Logger.Log("Enter Event dungeon："+xmlData.name);
		}
		else if(type == "ActivityPreBuyType") 		// 活动副本挑战次数购买
		{
			// Here data is the event dungeon id boxed as an int.
			BuyActivityDungeonCount((int)data);
		}
	}
	
	/// <summary>
	/// 打开普通副本流程
	/// </summary>
	/// <param name="voData">进入副本的数据</param>
	private void EnterGeneralDungeon(FubenDungeonListVO voData)
	{
		// The map window is created once as a child of this screen and later only re-activated;
		// its Data and both callbacks are reassigned on every entry.
		if(dungeonMapGO == null)
		{
			GameObject prefab = AssetManager.LoadAtModule("DungeonMap","Dungeon");
			dungeonMapGO = Instantiate(prefab) as GameObject;
			dungeonMapGO.transform.parent = transform;
			dungeonMapGO.transform.localPosition = new Vector3(0,0,0);
			dungeonMapGO.transform.localScale = Vector3.one;
		}
		else
		{
			dungeonMapGO.SetActive(true);
		}
		
		DungeonMapController dungeonMapController = dungeonMapGO.GetComponent<DungeonMapController>();
		dungeonMapController.Data = voData;
		dungeonMapController.nextDungeonEventHandler = GoToNextDungeon;
		dungeonMapController.exitDungeonMapEventHandler = ExitDungeonMap;
	}
	
	/// <summary>
	/// 进入下一个副本
	/// </summary>
	private void GoToNextDungeon(object data)
	{
		if(dungeonMapGO != null)
		{
			// Unity destroys the object at the end of the frame, after which dungeonMapGO compares
			// equal to null; the 0.2 s delayed call lets that happen, so EnterGeneralDungeon
			// builds a fresh map.
			Destroy(dungeonMapGO);
		}
		
		// data is the next dungeon id from the map; an id not in the story list does nothing.
		int id = (int)data;
		FubenDungeonListVO gData = mModel.GetDungeonData(id);
		if(gData != null)
		{
			UpdateManager.GetInstance().DelayCall(NextDungeon, 0.2f, gData);
		}
	}
	
	/// <summary>
	/// 进入下一个副本
	/// </summary>
	private void NextDungeon(object val)
	{
		// The delayed call is removed, and then the dungeon goes through the same open and level
		// checks as a list click.
		UpdateManager.GetInstance().RemoveDelayCall(NextDungeon);
		FubenDungeonListVO gData = (FubenDungeonListVO)val;
		OnTriggerEvent("GeneralDungeon",gData);
	}
	
	/// <summary>
	/// 退出查看地图
	/// </summary>
	private void ExitDungeonMap(object data)
	{
		// data is the dungeon id the map was showing; each row with that id is passed to
		// UpdateItem, so only that row is refreshed.
		int dungID = (int)data;
		foreach(FubenDungeonListVO vo in mModel.mGeneralDungeonList)
		{
			if(vo.dungeon_id == dungID)
			{
				mModel.mGeneralDungeonList.UpdateItem(vo);
			}	
		}	
	}
	
	/// <summary>
	/// 打开普通副本关卡列表
	/// </summary>
	private void OnGeneralDungeonResult(object data = null)
	{
		// The list is always reloaded and scrolled to the start, but the entry animation runs only
		// for a bool true argument and only when TabType is not 2, because that value jumps
		// straight on to the event tab below.
		mListContent.DataProvider = mModel.mGeneralDungeonList;
		mListContent.ResetPosition();
		
		if(data is bool)
		{
			if((bool)data)
			{
				if(mModel.TabType != 2)
				{
					mListContent.InvalidAnimateNow(1);
				}
			}
		}
		
		// A pending OpenID is handled as in InitializeData, except that an unknown id is dropped
		// silently.
		if(mModel.OpenID!=0 && mModel.mGeneralDungeonList.Count>0)
		{
			FubenDungeonListVO tempVO = mModel.GetDungeonData(mModel.OpenID);
			if(tempVO != null)
			{
				OnTriggerEvent("GeneralDungeon",tempVO);
			}
			mModel.OpenID = 0;
		}
		
		// A pending elite id switches to the elite tab, and SetEliteData or the later elite result
		// then finds and opens that elite dungeon.
		if(mModel.EliteOpenID!=0)
		{
			tabElite.value = true;
			// The handler is called directly as well as through the toggle's value.
			OnTabElite();
		}
		
		//日常功能跳转
		if(mModel.TabType == 1)
		{
			tabElite.value = true;
			OnTabElite();
		}
		else if(mModel.TabType == 2)
		{
			tabActivity.value = true;
			OnTabActivity();
		}
		
		// TabType 1 jumps to the elite tab and 2 to the event tab; resetting it to 0 makes the
		// jump happen only once.
		mModel.TabType = 0;
	}
	
	/// <summary>
	/// 更新单条数据
	/// </summary>
	private void OnGeneralDungeonUpdate(object data)
	{
		// data is a dungeon id sent with GeneralDungeonUpdate; the matching rows are refreshed in
		// place.
		int dungID = (int)data;
		foreach(FubenDungeonListVO vo in mModel.mGeneralDungeonList)
		{
			if(vo.dungeon_id == dungID)
			{
				mModel.mGeneralDungeonList.UpdateItem(vo);
			}	
		}		
	}
		
	/// <summary>
	/// 打开精英副本战斗界面
	/// </summary>
	/// <param name="data"></param>
	private void EnterEliteDungeon(FubenEliteListVO data)
	{
		FubenEliteListVO gData = data;
		XmlEliteDungeon xmlData = XmlModel.Get<XmlEliteDungeon>(gData.elite_id);
		// An open elite dungeon is fought only while used attempts mEliteCount[0] are below the
		// total mEliteCount[1]; for example, {3, 5} allows it, while {5, 5} asks the model for
		// purchase offer type 1 instead.
		if(gData.is_open == 1)
		{
			if(mModel.mEliteCount[0] <mModel.mEliteCount[1])
			{
				mModel.EnterDungeonEliteFight(gData);
				
				// The fight panel is built on first use and again after it has been destroyed;
				// setting Data makes it fill itself.
				if(dungeonEliteFightGO == null)
				{
					GameObject prefab = AssetManager.LoadAtModule("DungeonEliteFight","Dungeon");
					dungeonEliteFightGO = Instantiate(prefab) as GameObject;
					dungeonEliteFightGO.transform.parent = transform;
					dungeonEliteFightGO.transform.localPosition = new Vector3(0,0,0);
					dungeonEliteFightGO.transform.localScale = Vector3.one;
				}
				
				DungeonEliteFightController dungeonEliteFightController = dungeonEliteFightGO.GetComponent<DungeonEliteFightController>();
				dungeonEliteFightController.Data = gData;
			}
			else
			{
				mModel.DoPreBuyFuben(1);
			}
		}
		else
		{
			
			// For a locked dungeon, the story dungeon with id open_mission_id - 1 (for example,
			// 1004 for 1005) is looked up. If it is already passed, the hint names the elite
			// dungeon in before_eliteid; otherwise it names that story dungeon, and if no row
			// matches, no hint is shown.
			if(xmlData.open_mission_id>0)
			{
				FubenDungeonListVO tempData = new FubenDungeonListVO();
				for(int i=0;i<mModel.mGeneralDungeonList.Count;i++)
				{
					tempData = (FubenDungeonListVO)mModel.mGeneralDungeonList[i];
					if(tempData.dungeon_id == xmlData.open_mission_id - 1)
					{
						if(mModel.isNormalDungeonPass(tempData.npc_info))
						{
							XmlEliteDungeon xmlEliteDungeon = XmlModel.Get<XmlEliteDungeon>(xmlData.before_eliteid);
							LabelAlert.Show("Opening Conditions：Clear"+xmlEliteDungeon.name);
						}
						else
						{
							XmlDungeon xmlDungeon = XmlModel.Get<XmlDungeon>(xmlData.open_mission_id - 1);
							LabelAlert.Show("Opening Conditions：Clear"+xmlDungeon.name);
						}
						break;
					}
				}	
			}
			else
			{
				LabelAlert.Show("You haven’t met the requirement to open this dungeon.！");
			}
		}
		
		Logger.Log("Enter Elite dungeon："+ xmlData.name);
	}
	
	/// <summary>
	/// 打开精英副本战斗列表
	/// </summary>
	private void OnEliteDungeonResult(object data)
	{
		// Elite results redraw the list only when the elite tab is on and the list is non-empty,
		// and never animate; the red dot is updated in every case.
		if(tabElite.value && mModel.mEliteDungeonList.Count >0)
		{
			SetEliteData(false);
		}
		checkEliteRedPoint();
	}
	
	/// <summary>
	/// 设置精英数据
	/// </summary>
	private void SetEliteData(bool isAnimate = true)
	{
		mListContent.DataProvider = mModel.mEliteDungeonList;
		mListContent.ResetPosition();
		if(isAnimate)
		{
			mListContent.InvalidAnimateNow(1);
		}
		
		//精英副本挑战次数
		if(mModel.mEliteCount != null)
		{
			// Remaining attempts are total minus used, so {2, 5} shows 3; the bracketed hex codes
			// are NGUI colour tags around the number.
			dungeonCount.text = "Today’s remaining[00ff00]" +(mModel.mEliteCount[1] - mModel.mEliteCount[0])+ "[ffffff] times";
		}
		// The first row matching EliteOpenID is opened; if the loop reaches the last row without a
		// match, an alert is shown. The id is cleared either way.
		if(mModel.EliteOpenID!=0  && mModel.mEliteDungeonList.Count>0)
		{
			
			int count = mModel.mEliteDungeonList.Count;
			for(int i=0;i<count;i++)
			{
				FubenEliteListVO eliteVO = (FubenEliteListVO)mModel.mEliteDungeonList[i];
				if(eliteVO.elite_id == mModel.EliteOpenID)
				{
					EnterEliteDungeon(eliteVO);
					break;
				}
				else
				{
					
					if(i==count-1)
					{
						LabelAlert.Show("This dungeon is not available！");
					}
					
				}
			}
			
			mModel.EliteOpenID = 0;
		}
	}
	
	/// <summary>
	/// 打开迪斯科副本的选择充能次数
	/// </summary>
	private void OpenActivityDungeonFarm(int dungeonId)
	{
		// The farm window is created once and later only re-activated; its handler receives the
		// chosen dungeon id as an int and starts the challenge.
		if(dungeonFarmFightGO == null)
		{
			GameObject prefab = AssetManager.LoadAtModule("DungeonFarmFight","Dungeon");
			dungeonFarmFightGO = Instantiate(prefab) as GameObject;
			dungeonFarmFightGO.transform.parent = transform;				
			dungeonFarmFightGO.transform.localScale = Vector3.one;
		}
		else
		{
			dungeonFarmFightGO.SetActive(true);
		}
		
		DungeonFarmFight dungeonFarmFight = dungeonFarmFightGO.GetComponent<DungeonFarmFight>();
		dungeonFarmFight.eventHandler = FightActivityDungeonFarm;
		dungeonFarmFight.DungeonId = dungeonId;
	}
	
	/// <summary>
	/// 活动副本挑战
	/// </summary>
	/// <param name="data"></param>
	private void FightActivityDungeonFarm(object data)
	{
		mModel.DoChallengeActivityNpc((int)data);
	}
	
	/// <summary>
	/// 点击增加精英副本挑战次数
	/// </summary>
	private void OnClickEliteAddCount()
	{
		if(mModel!=null)
		{
			
			// Buying is refused while any attempt is left, so {3, 5} leaves 2; only at 0 remaining
			// is purchase offer type 1 requested.
			if(mModel.mEliteCount[1]-mModel.mEliteCount[0] >0)
			{
				LabelAlert.Show("Please use remaining attempts before buying again.！");
			}
			else
			{
				mModel.DoPreBuyFuben(1);
			}
		}
		else
		{
			Alert.Show("DungeonController code:217 Error！","",1,null,null);
		}
	}
	
	/// <summary>
	/// 购买活动副本挑战次数
	/// </summary>
	private void BuyActivityDungeonCount(int activityDungeonId)
	{
		// The id is stored in the model before the offer request; the three known event ids map to
		// offer types 2, 3 and 4, and any other id sends no request.
		mModel.mCurBuyActivityDungeonId = activityDungeonId;
		if(activityDungeonId == 250001)
		{
			mModel.DoPreBuyFuben(2);
		}
		else if(activityDungeonId == 250002)
		{
			mModel.DoPreBuyFuben(3);
		}
		else if(activityDungeonId == 250003)
		{
			mModel.DoPreBuyFuben(4);		
		}
	}
	
	/// <summary>
	/// The panel is placed at y -200 and springs to -400, then -290, -310, -295, and finally
	/// settles at -300, with each step started from the previous step's onFinished and later steps
	/// using a higher strength.
	/// </summary>
	private void GeneralTween()
	{
		scrollView.clipOffset = new Vector2(0f,-100f);
		scrollView.transform.localPosition = new Vector3(0,-200,0);
		SpringPanel.Begin(scrollView.gameObject, new Vector3(0,-400,0), 30).onFinished = ScrollViewTween1;
	}
	
	private void ScrollViewTween1()
	{
		SpringPanel.Begin(scrollView.gameObject, new Vector3(0,-290,0), 40).onFinished = ScrollViewTween2;
	}	
	
	private void ScrollViewTween2()
	{
		SpringPanel.Begin(scrollView.gameObject, new Vector3(0,-310,0), 50).onFinished = ScrollViewTween3;
	}
	
	private void ScrollViewTween3()
	{
		SpringPanel.Begin(scrollView.gameObject, new Vector3(0,-295,0), 50).onFinished = ScrollViewTween4;
	}
	
	private void ScrollViewTween4()
	{
		SpringPanel.Begin(scrollView.gameObject, new Vector3(0,-300,0), 50);
	}

	/// <summary>
	/// 挑战成功
	/// </summary>
	/// <param name="data"></param>
	private void OnUpdateFightSuccess(object data)
	{
		// After a won fight the map is re-entered with the model's current dungeon, so the
		// existing window is re-activated and given the updated data.
		EnterGeneralDungeon(mModel.mCurDungeonVO);
	}
	
	/// <summary>
	/// 领取宝箱奖励成功
	/// </summary>
	/// <param name="data"></param>
	private void OnUpdateGetBoxRewardSuccess(object data)
    {
        // This needs the map window to exist already; reassigning Data hands it the model's
        // current dungeon after the box reward.
        DungeonMapController dungeonMapController = dungeonMapGO.GetComponent<DungeonMapController>();
        dungeonMapController.Data = mModel.mCurDungeonVO;
    }
	
	/// <summary>
	/// 更新精英副本挑战成功
	/// </summary>
	private void OnUpdateEliteDungeonFightSuccess(object data)
	{
		// After a win the elite fight panel is destroyed and rebuilt on the next entry; the count
		// label and red dot are then updated to reflect the attempt that was used.
		if(dungeonEliteFightGO!=null)
		{
			
			Destroy(dungeonEliteFightGO);
			dungeonEliteFightGO = null;
		}
		
		if(mModel.mEliteCount != null)
		{
			dungeonCount.text = "Today’s remaining[00ff00]" +(mModel.mEliteCount[1] - mModel.mEliteCount[0])+ "[ffffff] times";	
		}
		checkEliteRedPoint();
	}
	
	/// <summary>
	/// 刷新精英副本开启
	/// </summary>
	private void OnUpdateEliteDungeonOpen(object data)
	{
		if(mModel.mEliteDungeonList.Count != 0)
		{
			mListContent.DataProvider = mModel.mEliteDungeonList;
		}
	}

	/// <summary>
	/// 活动副本数据列表
	/// </summary>
	private void OnActivityDungeonResult(object data)
	{
		if(tabActivity.value && mModel.mActivityDungeonList.Count !=0)
		{
			mListContent.DataProvider = mModel.mActivityDungeonList;
			
			// data must be a bool here, and true plays the entry animation.
			if((bool)data == true)
			{
				mListContent.InvalidAnimateNow(1);
			}
		}
		
		checkActivityRedPoint();
	}
	
	/// <summary>
	/// 购买信息回调
	/// </summary>
	private void OnGetFubenPreBuy(object data)
	{
		// The latest purchase offer from the model opens the gold purchase window; without an
		// offer, an error alert is shown.
		if(mModel.mFubenPreBuyData!=null)
		{
			GoldBuyWin.Show(mModel.mFubenPreBuyData,3,null,onCloseGoldBuyWinHandler);
		}
		else
		{
			Alert.Show("DungeonController code:274 Error！","",1,null,null);
		}
	}
	
	private void onCloseGoldBuyWinHandler(uint detail)
	{
		// Only a close detail of 1 buys, using the stored offer's type so the purchase matches the
		// offer that was shown.
		if(detail == 1)
		{
			mModel.DoBuyFuben(mModel.mFubenPreBuyData.type);
			Logger.Log("Are you sure you want to buy dungeon attempts！Type："+mModel.mFubenPreBuyData.type);
		}
	}
    /// <summary>
    /// 能否挑战活动副本
    /// </summary>
    private void checkActivityRedPoint()
    {
        // The dot shows if any event dungeon that the user's level has reached (open_lv) still has
        // proc above 0.
        bool isOpen = false;
        if (mModel.mActivityDungeonList.Count != 0)
        {
            foreach (FubenActivityListVO vo in mModel.mActivityDungeonList)
            {
                XmlActivityDungeon xmlData = XmlModel.Get<XmlActivityDungeon>(vo.dungeon_id);
                if (GlobalModel.GetUser().level >= xmlData.open_lv)
                {
                    if (vo.proc > 0)
                    {
                        isOpen = true;
                    }
                }
            }
        }
        activityRedPoint.gameObject.SetActive(isOpen);
        checkRedPoint();
        
    }

  
    /// <summary>
    /// 检测精英副本是否可挑战
    /// </summary>
    private void checkEliteRedPoint()
    {
        bool isOpen = false;
        // The elite dot shows whenever at least one attempt remains.
        if (mModel.mEliteCount[1] - mModel.mEliteCount[0] > 0)
        {
            isOpen = true;
        }

        eliteRedPoint.gameObject.SetActive(isOpen);
        checkRedPoint();
    }

    private void checkRedPoint()
    {
        // The Dungeon navigation flag is removed only when both dots are hidden; nothing here adds
        // it back.
        if(!eliteRedPoint.gameObject.activeSelf && !activityRedPoint.gameObject.activeSelf)
        {
            NavigationHelper.RemoveFlag("Dungeon");
        }
    }
}
