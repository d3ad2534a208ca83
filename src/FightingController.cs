/*
 * Hosts the fight page and switches between its before-signup panel (BackgroundOne) and
 * after-signup panel (BackgroundTwo). Start shows the before panel and asks FightingModel for data
 * with active 0, and the Fight button asks again with active 1. Each FightingInitResult reply
 * whose action is above 0 switches to the after panel, whose FightingAfterController then draws
 * the data itself.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingController : UIScriptBehaviour
{
	private GameObject backgroundOne;
	private GameObject backgroundTwo;
	
	private UIButton fightButton;
	
	private UIButton descButton;
	
	private FightingModel mModel;
	
	protected override void Start()
	{
		initView();
		initEvent();
		initData();
		base.Start();
	}
	
	private void initView()
	{
		SubUserInfoController.Show(gameObject.transform, 22, -62);
		
		backgroundOne = UnityHelper.GetObject(transform, "BackgroundOne");
		// The after-signup page is the FightingAfterController view.
		backgroundTwo = UnityHelper.Get<FightingAfterController>(transform, "BackgroundTwo").gameObject;
		
		fightButton = UnityHelper.GetButton(transform, "BackgroundOne/FightButton");
		
		descButton = UnityHelper.GetButton(transform, "BackgroundOne/DescButton");
		
		// When Config.Aspect exceeds 0.7, the after panel is scaled to 80 percent.
		if (Config.Aspect > 0.7f)
		{
			backgroundTwo.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		// The page always starts on the before panel; only a server reply can switch it.
		OnChangeFightBefore();
	}
	
	private void initEvent()
	{
		EventDelegate.Add(fightButton.onClick, OnFight);
		EventDelegate.Add(descButton.onClick, OnLookDesc);
		
		mModel = ModelManager.GetModel<FightingModel>();
		mModel.AddObserver("FightingInitResult", OnFightingInitResult);
	}
	
	private void initData()
	{
		if (mModel != null)
		{
			mModel.DoInitializeFighting();
		}
	}
	
	private void OnFight()
	{
		if (mModel != null)
		{
			mModel.DoInitializeFighting(1);
		}
	}
	
	private void OnLookDesc()
	{
		GameObject fightingDescription = AssetManager.LoadAtModule("FightingDescription", "Fighting");
		GameObject fightingDescipGO = Instantiate(fightingDescription) as GameObject;
		fightingDescipGO.transform.parent = transform;
		fightingDescipGO.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// An action of 0 or below leaves the before panel showing; nothing switches back once the
	/// after panel is shown.
	/// </summary>
	private void OnFightingInitResult(object data = null)
	{
		if (mModel.mFightingInfoVO.action > 0)
		{
			OnChangeFightAfter();
		}
	}
	
	private void OnChangeFightBefore()
	{
		backgroundOne.SetActive(true);
		backgroundTwo.SetActive(false);
	}
	
	private void OnChangeFightAfter()
	{
		backgroundOne.SetActive(false);
		backgroundTwo.SetActive(true);
	}
	
	/// <summary>
	/// Clears mModel after unhooking, so a second call does nothing.
	/// </summary>
	private void OnDestroy()
	{
		if (mModel != null)
		{
			mModel.RemoveObserver("FightingInitResult", OnFightingInitResult);
			mModel = null;
		}
	}
}
