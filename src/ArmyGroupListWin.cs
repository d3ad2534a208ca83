/*
 * Shows the faction list: factions to join with a cooldown countdown for players without a
 * faction, or a plain list for members. Data only stores the value and raises a flag. Update
 * commits it on the next frame, where the item renderer, create button and timer are chosen.
 * Load-more, apply and cancel events from list items go to the faction model. After a new page
 * arrives the panel is scrolled to keep the player near the earlier rows.
 */
using UnityEngine;
using AppDLL;

public class ArmyGroupListWin :MonoBehaviour
{
	public UIInput input;					//军团搜索文本框			
	public UIButton searchBtn;				//军团搜索按钮
	public UIButton createFamilyBtn;		//军团创建按钮
	public UIButton returnBtn;				//返回按钮
	public UIToggle tabArmyGroup;			//军团标签
	public UIPanel panel;
	
	//创建军团界面
	public CreateArmyGroupWin creatFamilyWin;	
	
	protected UIListContent mListContent;	
	
	private UILabel mTimeLabel;				//显示冷却时间
	private bool mInvalidData;
	private object mData;
	private ArmyGroupModel mModel;
	private EventHandler 	mCloseHandler;
	/// <summary>
	/// List length saved before a load-more; nonzero means the next commit must scroll.
	/// </summary>
	private int mOldListLength;

	void Awake()
	{
		// 640 * Screen.height / Screen.width is computed in integers before becoming float. For
		// example 960x640 gives 409600 / 960 = 426. Then w = 86 and y = -43 + 40 = -3, which sets
		// the clip height and offset.
		float ftemp = 640 * Screen.height / Screen.width;
		Vector4 v4 = new Vector4();
		
		Vector4 vt = panel.baseClipRegion;
		
		v4.x = vt.x;
		v4.z = vt.z;
		v4.w = ftemp - 340;
		v4.y =  - v4.w / 2 + 40;
		panel.baseClipRegion = v4;
		mListContent = gameObject.GetComponentInChildren<UIListContent>();
	}
	
	// Use this for initialization
	void Start()
	{
		mTimeLabel = UnityHelper.GetLabel(transform, "TimeLabel");
		mModel = ModelManager.GetModel<ArmyGroupModel>();
		mListContent.ItemRenderer = (GameObject)AssetManager.LoadAtModule("ArmyGroupItemRenderer", "ArmyGroup");
		mListContent.eventHandler = OnTriggerEvent;
		EventDelegate.Add(searchBtn.onClick, OnSearch);
		EventDelegate.Add(createFamilyBtn.onClick, OnCreateFamily);
		EventDelegate.Add(returnBtn.onClick, OnReturn);
	}

	// Update is called once per frame
	void Update()
	{
		if(mInvalidData)
		{
			mInvalidData = false;
			CommitData();
		}
		
	}
	
	/// <summary>
	/// Only marks the data dirty; Update applies it once on the next frame.
	/// </summary>
	public object Data
	{
		set
		{
			mData = value;
			mInvalidData = true;
		}
	}
	
	private void CommitData()
	{
		if(mData != null)
		{
			FamilyValue val = mData as FamilyValue;
			
			// No faction (rank 0 or 3 with family id 0) gets apply-style rows, the create button
			// and any running cooldown.
			if((GlobalModel.GetUser().family_place == 0 || GlobalModel.GetUser().family_place == 3) && GlobalModel.GetUser().family_id == 0)
			{
				mListContent.ItemRenderer = (GameObject)AssetManager.LoadAtModule("ArmyGroupItemRenderer", "ArmyGroup");
				createFamilyBtn.gameObject.SetActive(true);
				
				if(val.ctime > 0)
				{
					mTimeLabel.text = "Cooldown:\n" + TimeHelper.GetString(val.ctime);
					// Calls Timer every second until Timer removes it when ctime reaches 0.
					UpdateManager.GetInstance().AddTimerHandler(Timer, 1f, -1);
				}
				else
				{
					mTimeLabel.text = string.Empty;
				}
				
			}
			else
			{
				mListContent.ItemRenderer = (GameObject)AssetManager.LoadAtModule("ArmyGroupListItemRenderer", "ArmyGroup");
				createFamilyBtn.gameObject.SetActive(false);
				mTimeLabel.text = string.Empty;
			}
			mListContent.DataProvider = val.listVO;
			
			if(mOldListLength != 0)
			{
				int iTemp = mListContent.itemSize * mListContent.DataProvider.Count;
				// Scrolls by the old rows' height, or by the overflow beyond the panel if smaller.
				// With itemSize 100, 8 old rows, 20 new and height 500: 2000 - 800 = 1200 > 500,
				// so it scrolls 800.
				int tempx = iTemp - mListContent.itemSize * mOldListLength > panel.height ? mListContent.itemSize * mOldListLength : iTemp - (int)panel.height;
				SpringPanel.Begin(panel.gameObject, new Vector3(0, panel.transform.localPosition.y + tempx, 0), 20);
				mOldListLength = 0;
			}
		}
	}
	
	private void OnClose()
	{
		if(mCloseHandler != null)
		{
			mCloseHandler(mData);
		}
		gameObject.SetActive(false);
	}
	
	public EventHandler CloseHandler
	{
		set
		{
			mCloseHandler = value;
		}
	}
	
	private void OnTriggerEvent(string type, object data)
	{
		switch(type)
		{
			//申请
			case "Apply_family":
				mModel.OnApplyFamily((int)data);
				break;
			//取消申请
			case "Cance_apply_family":	
				mModel.OnCancelApply((int)data);			
				break;
			case "Get_more_family":
				mModel.OnGetFamilyList(++mModel.page);
				// Stored two rows short of the current count, so the scroll keeps the last old
				// rows in view.
				mOldListLength = mListContent.DataProvider.Count - 2;
				break;
			
		}
	}
	
	//搜索
	private void OnSearch()
	{
		AudioManager.PlayButtonSound();
		FamilyValue val = mData as FamilyValue;
		// An empty search shows a hint and restores the full list instead of sending a request.
		if(input.value == null || input.value == string.Empty)
		{
			LabelAlert.Show("Please enter the name you want to search.", null);
			mListContent.DataProvider = val.listVO;
			return;
		}
		mModel.OnSearchFamily(input.value);
	}

	//创建军团
	private void OnCreateFamily()
	{ 
		AudioManager.PlayButtonSound();
		FamilyValue val = mData as FamilyValue;
		creatFamilyWin.Data = val.spend_list;
		creatFamilyWin.gameObject.SetActive(true);
	}
	
	//回上层
	private void OnReturn()
	{
		AudioManager.PlayButtonSound();
		UpdateManager.GetInstance().RemoveTimerHandler(Timer);
		// Without a faction this leaves the faction screens. A member goes back through the
		// controller's close handler.
		if(GlobalModel.GetUser().family_id == 0)
		{
			ModuleManager.Show("Main");
		}
		else
		{
			if(mCloseHandler != null)
			{
				mCloseHandler(mData);
			}
			gameObject.SetActive(false);
		}
	}
	
	private void OnDestroy()
	{
		UpdateManager.GetInstance().RemoveTimerHandler(Timer);
	}	
	
	private void Timer()
	{
		FamilyValue val = mData as FamilyValue;
		// Counts down the cooldown once per call and removes itself when it reaches 0.
		if(val.ctime > 0)
		{
			val.ctime --;
			mTimeLabel.text = "Cooldown:\n" + TimeHelper.GetString(val.ctime);
		}
		else
		{
			UpdateManager.GetInstance().RemoveTimerHandler(Timer);	
		}
	}
}
