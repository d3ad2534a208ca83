/*
 * Drives the faction screens: it picks which faction window is visible, answers the model's
 * notifications by filling windows with server data, and turns the popup and window events into
 * model requests. Start connects every window to OnEventHandler and subscribes to the model's
 * notifications, then opens either the faction list or the player's own faction. Each model reply
 * closes all windows through CloseAllFamilyWin, shows one through armyNavigations and gives it
 * data. mSelectTeachInfo is kept between a building click and the model reply that opens that
 * building. The cached faction id and rank let OnUpdateUser react only when membership really
 * changes.
 */
using UnityEngine;
using System.Collections;
using AppDLL;

public class ArmyGroupController : MonoBehaviour
{
	//军团列表界面
	public ArmyGroupListWin armyGroupListWin;
	
	//家族管理主界面
	public ArmyGroupMainWin armyGroupMainWin;
	
	//切换面板组件
	public ArmyNavigations armyNavigations;
	
	//家族大厅
	public ArmyHallWin armyHallWin;
	
	//家族商店
	public ArmyShopWin armyShopWin;
	
	//家族靖国神社
	public ArmyYasukuniWin armyYasukuniWin;
	
	//家族成员
	public ArmyMemberWin armyMemberWin;
	
	//家族动态
	public ArmyDynamicWin armyDynamicWin;
	
	//家族副本
	public ArmyCopyWin armyCopyWin;
	
	//家族活动
	public ArmyActivityWin armyActivityWin;
	
	public ArmyWarehouse armyWarehouse;
	
	/// <summary>
	/// Faction model; its notifications drive most of the window switches below.
	/// </summary>
	private ArmyGroupModel mModel;
	private GlobalModel mGlobalModel;
	/// <summary>
	/// Module loaded by name through armyNavigations for an activity. CloseAllFamilyWin destroys
	/// it, so only one exists at a time.
	/// </summary>
	private GameObject mActModule;
	/// <summary>
	/// Member chosen for a transfer or removal, kept until the confirm alert calls back.
	/// </summary>
	private int mSelectUserId;
	/// <summary>
	/// Faction id and rank seen last. OnUpdateUser compares against them to skip user updates that
	/// change neither.
	/// </summary>
	private int mOldFamilyId;
	private int mOldFamilyPlace;
	
	/// <summary>
	/// Building info from the last building click. The hall, shop and dungeon replies attach it to
	/// their data.
	/// </summary>
	protected FamilyTeachInfoValue mSelectTeachInfo;
	
	/// <summary>
	/// Parallel to mStrType: entry i is the label of the action whose event key is mStrType[i].
	/// Both arrays must keep the same order and length, because menus pick by index.
	/// </summary>
	protected string[] mManageNames = new string[]{"Declaration","Verify Member","Dismiss Faction","Duel","Add Friend","Appoint vice leader","Dismiss Vice Leader","Transfer leadership",
	"Remove from faction", "PM", "Quit Faction","Faction Warehouse"};		
	
	/// <summary>
	/// Event keys sent back into OnEventHandler when a menu button is chosen. Each one matches a
	/// case in that switch.
	/// </summary>
	protected string[] mStrType = new string[]{"XuanYan", "ShenHe", "JieSan", "QieCuo", "JiaHaoYou","RenMing", "CheXiao", "ZhuangRang", "TiChu", "SiLiao", "TuiChu", "Cangku"};		

	private void Start()
	{
		armyNavigations.eventHandler = OnEventHandler;
		armyGroupMainWin.eventHandler = OnEventHandler;
		armyShopWin.eventHandler = OnEventHandler;
		armyYasukuniWin.eventHandler = OnEventHandler;
		armyMemberWin.eventHandler = OnEventHandler;
		armyActivityWin.eventHandler = OnEventHandler;
		armyWarehouse.eventHandler = OnEventHandler;
		
		// Observers are registered before the requests at the end of Start, so the first reply is
		// handled.
		mModel = ModelManager.GetModel<ArmyGroupModel>();
		mModel.AddObserver("Get_family_list_succ", new NotificationObserver(OnFamilyList));
		mModel.AddObserver("Open_family_main", new NotificationObserver(OnOpenFamilyMain));
		mModel.AddObserver("Open_family_hall", new NotificationObserver(OnOpenFamilyHall));
		mModel.AddObserver("Open_store_fine_succ", new NotificationObserver(OnOpenStoreFine));
		mModel.AddObserver("Open_store_common_succ", new NotificationObserver(OnOpenStoreCommon));
		mModel.AddObserver("Change_leader_succ", new NotificationObserver(OnChangeLeader));	
		mModel.AddObserver("Open_dynamic_succ", new NotificationObserver(OnDynamic));	
		mModel.AddObserver("Get_fuben_succ", new NotificationObserver(OnOpenFuben));			
		mModel.AddObserver("Temple_succ", new NotificationObserver(OnTempleSucc));
		mModel.AddObserver("Update_flag", new NotificationObserver(OnUpdateFlag));
		mModel.AddObserver("Get_dragon_list",new NotificationObserver(OnGetDragonList));	
		mModel.AddObserver("Get_store_house",new NotificationObserver(OnGetStoreHouse));	
		
		mGlobalModel = ModelManager.GetModel<GlobalModel>();	
		mGlobalModel.AddObserver("UpdateUserAfter", new NotificationObserver(OnUpdateUser));	

		armyGroupListWin.CloseHandler = WinUniversalCloseHandler;
		armyHallWin.CloseHandler = WinUniversalCloseHandler;
		armyShopWin.CloseHandler = WinUniversalCloseHandler;
		armyYasukuniWin.CloseHandler = WinUniversalCloseHandler;
		armyMemberWin.CloseHandler = WinUniversalCloseHandler;
		armyDynamicWin.CloseHandler = WinUniversalCloseHandler;
		armyCopyWin.CloseHandler = WinUniversalCloseHandler;
		armyActivityWin.CloseHandler = WinUniversalCloseHandler;
		
		mModel.CreateFamilyList();
		
		// Family id 0 means no faction, so the first page of the public list is loaded. Members
		// open their own faction instead.
		if(GlobalModel.GetUser().family_id == 0)
		{
			mModel.page = 1;
			mModel.OnGetFamilyList(mModel.page);
		}
		else
		{
			// Rank 1 also asks for pending applications before the faction opens.
			if(GlobalModel.GetUser().family_place == 1)
			{
				mModel.OnGetApplyList();
			}
			mModel.OnOpenSelfFamily();
		}	
		
		// Seeds the cache used by OnUpdateUser, so the first user update with unchanged values
		// does nothing.
		mOldFamilyId = GlobalModel.GetUser().family_id;
		mOldFamilyPlace = GlobalModel.GetUser().family_place;
	}

	private void OnFamilyList(object data)
	{
		FamilyValue val = data as FamilyValue;
		
		CloseAllFamilyWin();
		
		armyNavigations.OnShow(armyGroupListWin);
		
		armyGroupListWin.Data = val;
	}
	
	private void OnOpenFamilyMain(object data)
	{
		CloseAllFamilyWin();
		
		armyNavigations.OnShow(armyGroupMainWin);
		
		armyGroupMainWin.Data = mModel.MyFamilyData;
		
		// OpenStart runs 0.1 s later rather than at once, after the main window has been shown and
		// given its data.
		UpdateManager.GetInstance().DelayCall(OpenStart,0.1f);
	}
	
	private void OpenStart()
	{
		// ShowType 1 to 5 opens build 200001 to 200005 (for example 3 gives 200003). Any other
		// value opens nothing.
		switch(ArmyGroupModel.ShowType)
		{
			case 1:
				armyGroupMainWin.OpenBuildID(200001);
				break;
			case 2:
				armyGroupMainWin.OpenBuildID(200002);
				break;
			case 3:
				armyGroupMainWin.OpenBuildID(200003);
				break;
			case 4:
				armyGroupMainWin.OpenBuildID(200004);
				break;
			case 5:
				armyGroupMainWin.OpenBuildID(200005);
				break;
			default:
				break;
		}
		// Reset so the requested building opens only once and later returns to the main window
		// open none.
		ArmyGroupModel.ShowType = 0;
	}

	private void OnOpenFamilyHall(object data)
	{
		CloseAllFamilyWin();
		
		armyNavigations.OnShow(armyHallWin);
		
		FamilyHallValue val = data as FamilyHallValue;
		
		// Attaches the building info stored by the "200001" click before the window gets the data.
		val.teachInfo = mSelectTeachInfo;
		
		armyHallWin.Data = data;
	}
	
	/// <summary>
	/// Shared close callback for the sub-windows: it returns to the main faction window and asks
	/// the model to reload the player's own faction.
	/// </summary>
	private void WinUniversalCloseHandler(object data)
	{
		CloseAllFamilyWin();
		
		armyNavigations.OnShow(armyGroupMainWin);
		
		mModel.OnOpenSelfFamily();
	}
	
	/// <summary>
	/// Fills the shop window without closing the others, since the shop is already shown by the
	/// "200004" case or is switching tabs.
	/// </summary>
	private void OnOpenStoreFine(object data)
	{
		FamilyShopValue val = data as FamilyShopValue;
		val.teachInfo = mSelectTeachInfo;
		armyShopWin.Data = data;
	}
	
	private void OnOpenStoreCommon(object data)
	{
		FamilyShopValue val = data as FamilyShopValue;
		val.teachInfo = mSelectTeachInfo;
		armyShopWin.Data = data;
	}
	
	private void OnChangeLeader(object data)
	{
		CloseAllFamilyWin();

		armyNavigations.OnShow(armyMemberWin,typeIndex:1);
	}

	private void OnDestroy ()
	{
		if(mModel != null)
		{
			mModel.RemoveObserver("Get_family_list_succ", new NotificationObserver(OnFamilyList));
			mModel.RemoveObserver("Open_family_main", new NotificationObserver(OnOpenFamilyMain));
			mModel.RemoveObserver("Open_family_hall", new NotificationObserver(OnOpenFamilyHall));
			mModel.RemoveObserver("Open_store_fine_succ", new NotificationObserver(OnOpenStoreFine));
			mModel.RemoveObserver("Open_store_common_succ", new NotificationObserver(OnOpenStoreCommon));
			mModel.RemoveObserver("Change_leader_succ", new NotificationObserver(OnChangeLeader));	
			mModel.RemoveObserver("Open_dynamic_succ", new NotificationObserver(OnDynamic));						
			mModel.RemoveObserver("Get_fuben_succ", new NotificationObserver(OnOpenFuben));				
			mModel.RemoveObserver("Update_flag", new NotificationObserver(OnUpdateFlag));
			mModel.RemoveObserver("Temple_succ", new NotificationObserver(OnTempleSucc));	
			mModel.RemoveObserver("Get_dragon_list",new NotificationObserver(OnGetDragonList));	
			mModel.RemoveObserver("Get_store_house",new NotificationObserver(OnGetStoreHouse));	
			mModel = null;
		}
				
		if(mGlobalModel != null)
		{
			mGlobalModel.RemoveObserver("UpdateUserAfter", new NotificationObserver(OnUpdateUser));	
		}
	}

	void OnEventHandler(string type, object data)
	{
		switch(type)
		{	
			//启用管理员的按钮面板
			case "Manage":
				// Management menu by rank: 1 gets Declaration, Verify Member, Faction Warehouse
				// and Dismiss Faction; 2 gets the first three; any other rank gets only Faction
				// Warehouse.
				int[] a;
				if(GlobalModel.GetUser().family_place == 1)
				{
					a = new int[]{0, 1, 11, 2};
				}
				else if(GlobalModel.GetUser().family_place == 2)
				{
					a = new int[]{0, 1, 11};
				}
				else
				{
					a = new int[]{11};
				}
				ArrayList list = new ArrayList();
				for(int i = 0; i < a.Length; i ++)
				{
					ManageButtonValue val = new ManageButtonValue();
					val.ctype = mStrType[a[i]];
					val.name = mManageNames[a[i]];
					list.Add(val);
				}
				// The popup gets this same handler as its callback, so a chosen button comes back
				// as its ctype case.
				ManagementPopup.Show(list, OnEventHandler);
				break;
			//军团组织编排
			case "Member":	
				CloseAllFamilyWin();
				armyNavigations.OnShow(armyMemberWin,typeIndex:1);				
				break;
			//聊天
			case "Chat":	
				ChatModel model = ModelManager.GetModel<ChatModel>();
				model.DefaultChannel = 2;
				ModuleManager.Show("Chat", ModuleManager.Parent, false);
				break;
			//家族动态
			case "Dynamic":	
				mModel.OnLookHistory();	
				break;
			//回上层
			case "Return":
				// Inside a sub-window this goes back to the main faction window. From the main
				// window it leaves to the "Main" module.
				if(!armyGroupMainWin.gameObject.activeSelf)
					WinUniversalCloseHandler(null);
				else
					ModuleManager.Show("Main");
				break;
			//军团大厅
			case "200001":	
				// Hall, dungeon, shop and activity clicks store the building info first; the
				// matching model reply reads it later.
				mSelectTeachInfo = data as FamilyTeachInfoValue;
				mModel.OnOpenFamilyHall();
				break;
			//军团靖国神社
			case "200002":	
				CloseAllFamilyWin();
				armyNavigations.OnShow(armyYasukuniWin);
				armyYasukuniWin.Data = data;
				break;
			//军团副本
			case "200003":	
				mSelectTeachInfo = data as FamilyTeachInfoValue;
				mModel.OnOpenFuBen();
				break;
			//军团商店
			case "200004":	
				mSelectTeachInfo = data as FamilyTeachInfoValue;
				CloseAllFamilyWin();
				armyNavigations.OnShow(armyShopWin);
				// Shows the shop at once, then asks for the fine store through the same switch;
				// OnOpenStoreFine fills it when the reply arrives.
				OnEventHandler("Open_store_fine", null);
				break;
			//军团活动
			case "200005":	
				mSelectTeachInfo = data as FamilyTeachInfoValue;
				mModel.OnGetDragonList();
				armyActivityWin.Data = data;
				break;
			//宣言
			case "XuanYan":
				// Type 2 sends the popup result to onModFamilyDesc, which saves it as the public
				// declaration.
				ModifyManifestoPopup.Show(new ModifyMainifestoValue{text = mModel.MyFamilyData.familyInfo.desc, title = "Declaration", type = 2}, onModFamilyDesc);
				break;
			//图腾
			case "TuBiao":
				
				break;
			//审核
			case "ShenHe":	
				CloseAllFamilyWin();
				armyNavigations.OnShow(armyMemberWin,typeIndex:2);				
				break;
			//解散
			case "JieSan":
				// Disband and quit share OnGetOutFamily; the server request for both is the same.
				Alert.Show("Do you want to disband the faction?", string.Empty, 15, null, OnGetOutFamily);				
				break;
			//退出
			case "TuiChu":
				Alert.Show("Are you sure you want to quit faction", string.Empty, 15, null, OnGetOutFamily);
				break;
			//切磋
			case "QieCuo":
				
				break;
			//加好友
			case "JiaHaoYou":
				FamilyMemberInfoValue tInfo = (FamilyMemberInfoValue)data;
				ASObject asFriend = new ASObject();
				asFriend["suser_id"] = tInfo.user_id;
				asFriend["content"] = "I hit it off with you.，Please add me as your friend.！";
				FriendModel fm = ModelManager.GetModel<FriendModel>();
				fm.DoSendFriendMail(asFriend);
				break;
			//任命
			case "RenMing":
				FamilyMemberInfoValue tInfo1 = (FamilyMemberInfoValue)data;
				// type 1 appoints the member as vice leader; the "CheXiao" case sends type 0 for
				// the same user to dismiss.
				ASObject asUser = new ASObject{{"type",1},{"user_id",tInfo1.user_id}};
				mModel.OnChangeFamilyPlace(asUser);			
				break;					
			//撤销
			case "CheXiao":
				FamilyMemberInfoValue tInfo2 = (FamilyMemberInfoValue)data;
				ASObject asUser2 = new ASObject{{"type",0},{"user_id",tInfo2.user_id}};
				mModel.OnChangeFamilyPlace(asUser2);
				break;
			//转让	
			case "ZhuangRang":
				FamilyMemberInfoValue tInfo3 = (FamilyMemberInfoValue)data;
				// The id is kept in a field because the alert callback only receives the button
				// pressed.
				mSelectUserId = tInfo3.user_id;
				Alert.Show("Are you sure you want to transfer the leadership to this player?？", string.Empty, 15, null, OnZhuangRang);				
				break;
			//踢出
			case "TiChu":
				FamilyMemberInfoValue tInfo4 = (FamilyMemberInfoValue)data;
				mSelectUserId = tInfo4.user_id;
				Alert.Show("Are you sure you want to remove this player from the faction?？", string.Empty, 15, null, OnTichu);				
				break;	
			//私聊
			case "SiLiao":
				FamilyMemberInfoValue tInfo5 = (FamilyMemberInfoValue)data;
				ChatModel model1 = ModelManager.GetModel<ChatModel>();
				model1.DefaultChannel = 3;
				model1.TargetName = tInfo5.nickname;
				ModuleManager.Show("Chat", ModuleManager.Parent, false);
				break;
			case "Cangku":
				mModel.OnGetStoreHouse();
				break;
	
			
			
			//军团优品商店
			case "Open_store_fine":
				mModel.OnFamilyStoreFine();
				break;
			//军团普通商店
			case "Open_store_common":
				mModel.OnFamilyStoreCommon();
				break;
			//请神庙
			case "Call_on_temple":
				// data must be a boxed int here; any other type throws at the cast.
				mModel.OnCallOnTemple((int)data);	
				break;
			//修改军团公告
			case "Update_inner_desc":
				onModFamilyDesc(data);
				break;
			//军政事务
			case "Click_military_affairs":
				OpenMilitaryAffairs(data);
				break;
			//打开军团申请列表
			case "Open_family_list":
				mModel.GetFamilyList();
				break;
				// Closing all windows first also destroys any earlier activity module before the
				// new one is loaded by name.
				case "Click_activity_button":
			MoreActivityBtnValue v = data as MoreActivityBtnValue;
			CloseAllFamilyWin();
				mActModule = armyNavigations.OnShow(v.moduleName, transform);
			break;
	
				
		}
	}
	
	/// <summary>
	/// Type 1 saves the inner notice, type 2 the public declaration; other types are ignored.
	/// </summary>
	private void onModFamilyDesc(object data)
	{
		ModifyMainifestoValue val = data as ModifyMainifestoValue;
		switch(val.type)
		{
			case 1:
				mModel.OnUpdateInnerDesc(val.text);	
				break;
			case 2:
				mModel.OnUpdateFamilyDesc(val.text);	
				break;
		}
	}
	
	//关闭所有军团界面
	protected void CloseAllFamilyWin()
	{
		armyGroupListWin.gameObject.SetActive(false);
		// The create-faction window sits inside the list window and is hidden separately.
		if(armyGroupListWin.creatFamilyWin.gameObject.activeSelf) armyGroupListWin.creatFamilyWin.gameObject.SetActive(false);
		armyGroupMainWin.gameObject.SetActive(false);
		armyHallWin.gameObject.SetActive(false);
		// Stops the shop's timer along with the window, so no countdown runs while it is hidden.
		armyShopWin.gameObject.SetActive(false);armyShopWin.CloseTimer();		
		armyYasukuniWin.gameObject.SetActive(false);
		armyMemberWin.gameObject.SetActive(false);
		armyDynamicWin.gameObject.SetActive(false);
		armyCopyWin.gameObject.SetActive(false);
		armyActivityWin.gameObject.SetActive(false);
		armyWarehouse.gameObject.SetActive(false);
		armyCopyWin.CloseTimer ();
		// Activity modules are created at runtime, so they are destroyed instead of hidden.
		if(mActModule != null)
		{
			Destroy (mActModule);
			mActModule = null;
		}
	}
	
	//退出军团
	private void OnGetOutFamily(uint type)
	{
		// 1 is the confirm button. Setting isKick to 2 marks a leave of the player's own choosing,
		// so OnUpdateUser shows no "removed" alert.
		if(type == 1)
		{
			mModel.isKick = 2;
			mModel.OnGetOutFamily();
		}
	}
	
	//踢出军团
	private void OnTichu(uint type)
	{
		if(type == 1)
		{
			mModel.OnForceOutFamily(mSelectUserId);
		}
	}
	
	//转让军团
	private void OnZhuangRang(uint type)
	{
		if(type == 1)
		{
			mModel.OnChangeLeader(mSelectUserId);
		}
	}
	
	//打开军政事务
	private void OpenMilitaryAffairs(object data)
	{
		FamilyMemberInfoValue val = (FamilyMemberInfoValue)data;
		ArrayList list = new ArrayList();
		
		// On their own row a rank 1 player gets Dismiss Faction and everyone else gets Quit
		// Faction.
		if(val.user_id == GlobalModel.GetUser().id)
		{
			int[] a;
			if(GlobalModel.GetUser().family_place == 1)
			{
				a = new int[]{2};
			}
			else 
			{
				a = new int[]{10};
			}
			for(int i = 0; i < a.Length; i ++ )
			{
				ManageButtonValue mb = new ManageButtonValue();
				mb.ctype = mStrType[a[i]];
				mb.name =  mManageNames[a[i]];
				list.Add(mb);
			}
			
			MilitaryAffairsPopup.Show(list, val,  OnEventHandler);
		}
		else if(val.user_id != GlobalModel.GetUser().id)
		{
			int[] a;
			if(GlobalModel.GetUser().family_place == 1)
			{
				if(val.family_place == 2)
				{
					// A rank 1 player viewing a vice leader (rank 2) gets Dismiss Vice Leader; any
					// other member gets Appoint vice leader. Add Friend, Transfer, Remove and PM
					// are in both.
					a = new int[]{4,6,7,8,9};
				}
				else
				{
					a = new int[]{4,5,7,8,9};
				}	
			}
			else
			{
				// Players below rank 1 get only Add Friend and PM for other members.
				a = new int[]{4,9};
			}
			for(int i = 0; i < a.Length; i ++ )
			{
				ManageButtonValue mb = new ManageButtonValue();
				mb.ctype = mStrType[a[i]];
				mb.name =  mManageNames[a[i]];
				list.Add(mb);
			}
			MilitaryAffairsPopup.Show(list, val,  OnEventHandler);
		}
	}
	
	//家族动态
	private void OnDynamic(object data)
	{
		CloseAllFamilyWin();
		armyDynamicWin.Data = data;
		armyNavigations.OnShow(armyDynamicWin);
	
	}
	
	private void OnOpenFuben(object data)
	{
		CloseAllFamilyWin();
		FamilyFuBenValue val = data as FamilyFuBenValue;
		val.teachInfo = mSelectTeachInfo;
		armyCopyWin.Data = data;
		armyNavigations.OnShow(armyCopyWin);
	}
	
	private void OnTempleSucc(object data)
	{
		armyYasukuniWin.OverTemple();	
	}
	
	private void OnUpdateUser(object data)
	{
		// Nothing to do when neither faction id nor rank changed since the last update.
		if(mOldFamilyId == mGlobalModel.User.family_id && mOldFamilyPlace == mGlobalModel.User.family_place)
		{
			return;
		}
		
		mOldFamilyId = GlobalModel.GetUser().family_id;
		mOldFamilyPlace = GlobalModel.GetUser().family_place;
		
		// Rank 0 with a faction reloads that faction; this matches an accepted application.
		if(mGlobalModel.User.family_place == 0 && mGlobalModel.User.family_id != 0)
		{
			mOldFamilyId = mGlobalModel.User.family_id;
			mModel.OnOpenSelfFamily();		
		}
		else if(mGlobalModel.User.family_id == 0)
		{	
			mOldFamilyId = mGlobalModel.User.family_id;
			// isKick 0 means the player did not leave by choice, so the removal alert is shown; a
			// choice made in OnGetOutFamily is just reset.
			if(mModel.isKick == 0)
			{
				LabelAlert.Show("You are remove from the faction.", null);
			}	
			else
			{
				mModel.isKick = 0;
			}
			// The list is rebuilt and the current page reloaded, so the player can apply again.
			mModel.CreateFamilyList();
			mModel.OnGetFamilyList(mModel.page);
		}
		else if(mGlobalModel.User.family_place > 0 && mGlobalModel.User.family_id != 0)
		{
			if(armyGroupMainWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyGroupMainWin);
				mModel.OnOpenSelfFamily();
			}
			if(armyHallWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyHallWin);
			}
			if(armyHallWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyHallWin);
			}
			if(armyShopWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyShopWin);
			}
			if(armyYasukuniWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyYasukuniWin);
			}
			if(armyMemberWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyMemberWin,typeIndex:1);
			}
			if(armyDynamicWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyDynamicWin);
			}
			if(armyCopyWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyCopyWin);
			}
			if(armyActivityWin.gameObject.activeSelf)
			{
				armyNavigations.OnShow(armyActivityWin);
			}
		}
	}
	
	private void OnUpdateFlag(object data)
	{
		// The same int flag is passed to the navigation bar and the member window tabs.
		armyNavigations.OnUpdateFlag((int)data);
		armyMemberWin.ShowTabFlag((int)data);
	}

	
	private void OnGetDragonList(object data)
	{
		CloseAllFamilyWin();
		// A set activity_type opens that activity module by name and is then cleared, so the next
		// list reply shows the default activity window.
		if(ArmyGroupModel.activity_type != string.Empty && ArmyGroupModel.activity_type != null)
		{
			mActModule = armyNavigations.OnShow(ArmyGroupModel.activity_type,transform);	
			ArmyGroupModel.activity_type = string.Empty;
		}
		else
		{
			armyNavigations.OnShow(armyActivityWin);
		}
	}
	
	private void OnGetStoreHouse(object data)
	{
		CloseAllFamilyWin();
		armyWarehouse.Data = data;
		armyNavigations.OnShow(armyWarehouse);
	}
}
