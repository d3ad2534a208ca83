/*
 * Shows the bound ListCollection in a scroll view, with each item drawn from the ExploreMeetRender
 * prefab and item events routed to onTrigger.
 */
using System;
using UnityEngine;

public class UIExploreMeeting : UIScriptBehaviour
{
	private UIScrollView    mScrollView;
	private UIListLayout    mLayout;
	
	protected override void Start()
	{
		mScrollView = UnityHelper.Get<UIScrollView>(transform, "ScrollView");
		mLayout     = UnityHelper.Get<UIListLayout>(mScrollView, "Layout");
		mLayout.ItemRenderer = AssetManager.LoadAtModule("ExploreMeetRender", "Explore");
		mLayout.EventHandler = onTrigger;
		
		UIButton back   = UnityHelper.GetButton(transform, "Back");
		UIButton close  = UnityHelper.GetButton(transform, "Close");
		
		// Back and Close both only hide the panel.
		EventDelegate.Add(back.onClick,     OnClickClose);
		EventDelegate.Add(close.onClick,    OnClickClose);
		
		base.Start();
	}
	
	protected override void CommitData()
	{
		// Resets the scroll to its start before the new list replaces the old one.
		mScrollView.ResetPosition();
		mLayout.DataProvider = mData as ListCollection;
	}
	
	private void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
