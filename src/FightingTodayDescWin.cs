/*
 * Popup listing fight mails. On start it hooks FightingMailInfoResult, wires Close and requests
 * the mail list. When the reply holds at least one entry it refreshes, and CommitData hands the
 * model's list to FightingDescItemRenderer rows. Closing goes through closeEventHandler, which the
 * opener sets and uses to destroy this window.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingTodayDescWin : UIScriptBehaviour
{
	private UIButton close;
	
	private UIListContent listContent;
	
	private FightingModel mModel;
	
	public VoidEventHandler closeEventHandler;
	
	protected override void Start()
	{
		initView();
		initEvent();
		initData();
		base.Start();
	}
	
	private void initView()
	{
		close = UnityHelper.GetButton(transform, "Background/Close");
		
		listContent = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
		listContent.ItemRenderer = AssetManager.LoadAtModule("FightingDescItemRenderer", "Fighting");
		
		
		mModel = ModelManager.GetModel<FightingModel>();
		mModel.AddObserver("FightingMailInfoResult", OnFightingMailInfoResult);
	}
	
	private void initEvent()
	{
		EventDelegate.Add (close.onClick, OnClose);
		
	}
	
	private void initData(object data = null)
	{
		if (mModel != null)
		{
			mModel.DoInitializeFightingMailInfo();
		}
	}
	
	/// <summary>
	/// An empty reply leaves the list unrefreshed.
	/// </summary>
	private void OnFightingMailInfoResult(object data = null)
	{
		if (mModel.mFightingMailInfoListContent.Count > 0)
		{
			InvalidNow();
		}
	}
	
	protected override void CommitData()
	{
		listContent.DataProvider = mModel.mFightingMailInfoListContent;
	}
	
	/// <summary>
	/// closeEventHandler must be set by the opener; once the window is destroyed, OnDestroy unhooks
	/// the observer.
	/// </summary>
	private void OnClose()
	{
		closeEventHandler();
	}
	
	private void OnDestroy()
	{
		if (mModel != null)
		{
			mModel.RemoveObserver("FightingMailInfoResult", OnFightingMailInfoResult);
			mModel = null;
		}
	}
}
