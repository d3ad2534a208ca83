/*
 * Drives the recast screen. The player picks an item in the selection dialog, a request with
 * is_start 0 previews what recasting returns, and a request with is_start 1 performs it. Both go
 * through the shared DragonModel after IsStart and Item are set. StartRecastResult fills the
 * reward popup and cost label and enables the buttons, while IsStartRecastResult resets the screen
 * through Clean.
 */
using UnityEngine;
using System.Collections;

public class DragonRecastController : Controller
{
	private UIButton mBtnExplain;
	private DragonRecastExplainController mExplain;

	private DragonMaterial mMaterialRenders;
	private UIButton			mBtnPreview;

	private DragonRewardPopupController mRewardPopup;

	private UILabel			mLblMoney;

	private UIButton			mBtnRecast;

	private TweenScale			mTweenScale;

	private UISprite			mBg;

	private UIButton			mBtnShop;

	private ArrayList			mSelectItems;

	private int mRecastid;

	private int mType;

	private DragonModel	mDragonModel;

	/// <summary>
	/// Major type handed to the selection dialog on the first open; after a selection it takes the
	/// value the dialog returns as sender.
	/// </summary>
	private int mMajorType = 7;

	protected override void Start ()
	{
		Transform mBottom = UnityHelper.Get<Transform> (transform, "Bottom");
		// Places the bottom bar at y = 160 - RealHeight; e.g. a RealHeight of 1136 gives y -976.
		mBottom.localPosition = new Vector3 (0, (-Config.RealHeight + 160), 0);

		mDragonModel = ModelManager.GetModel<DragonModel> ();
		// The preview result fills the slot's return; the confirmed result clears the slot.
		mDragonModel.AddObserver("StartRecastResult", OnStartRecastResult);
		mDragonModel.AddObserver("IsStartRecastResult", OnRecastDone);
		// 使用说明
		mBtnExplain					= UnityHelper.Get<UIButton>(transform, "Border/BtnExplain");
		mExplain					= UnityHelper.Get<DragonRecastExplainController>(transform, "Explain");
		EventDelegate.Add(mBtnExplain.onClick, OnClickExplain);

		// 选择材料
		mMaterialRenders			= UnityHelper.Get<DragonMaterial>(transform, "Materials/Item");
		UIEventListener.Get(mMaterialRenders.gameObject).onClick		= OnClickRender;

		mBtnPreview					= UnityHelper.GetButton(transform, "Border/BtnPreview");
		mBtnPreview.isEnabled		= false;
		EventDelegate.Add(mBtnPreview.onClick, OnClickPreview);

		mLblMoney					= UnityHelper.GetLabel(transform, "Bottom/Money/LabelMoney");
		mLblMoney.text				= string.Empty;
		mLblMoney.MakePixelPerfect();

		// 获得材料
		mRewardPopup				= UnityHelper.Get<DragonRewardPopupController>(transform, "RewardPopup");
		mRewardPopup.transform.localPosition = new Vector3(0, -Config.RealHeight / 2, 0);

		mBtnRecast					= UnityHelper.GetButton(transform, "Materials/BtnRecast");
		mBtnRecast.isEnabled		= false;
		EventDelegate.Add(mBtnRecast.onClick, OnClickRecast);
		mTweenScale = mBtnRecast.GetComponentInChildren<TweenScale>();
		mTweenScale.duration		= 0.6f;
		SetTweenScale(mBtnRecast.isEnabled);


		mBtnShop					= UnityHelper.GetButton(transform, "Border/BtnShop");
		EventDelegate.Add(mBtnShop.onClick, OnClickShop);

		UILabel lblDesc				= UnityHelper.GetLabel(mBottom, "Money/LabelDesc");
		lblDesc.text				= "Cost Ingot：";
		lblDesc.MakePixelPerfect();
		mSelectItems				= new ArrayList();
		mBg					= UnityHelper.GetSprite(transform, "Materials/bg");

		base.Start ();
	}

	/// <summary>
	/// While enabled, the recast button pulses between its start scale and 1.2; when disabled, it
	/// plays once toward scale 1. Resetting before playing restarts the tween either way.
	/// </summary>
	private void SetTweenScale(bool Bool)
	{
		if (Bool)
		{
			mTweenScale.to			= new Vector3(1.2f, 1.2f, 1.2f);
			mTweenScale.style		= UITweener.Style.PingPong;
		}
		else
		{
			mTweenScale.to			= Vector3.one;
			mTweenScale.style		= UITweener.Style.Once;
		}
		mTweenScale.ResetToBeginning();
		mTweenScale.PlayForward();
	}

	public void SetVistable(bool Bool)
	{
		// Does nothing while this screen is inactive, so the recast button and background keep
		// their state.
		if (gameObject.activeSelf)
		{
			mBtnRecast.gameObject.SetActive(Bool);
			mBg.gameObject.SetActive(Bool);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The model is set only in Start. Clearing the field keeps a second call from removing the
		// observers again.
		if (mDragonModel != null)
		{
			mDragonModel.RemoveObserver("StartRecastResult", OnStartRecastResult);
			mDragonModel.RemoveObserver("IsStartRecastResult", OnRecastDone);
			mDragonModel = null;
		}
	}

	private void OnClickShop()
	{
		AudioManager.GetInstance().PlaySound("icon_button");
		ModuleManager.Show ("SecretStore");
	}

	private void OnClickRecast()
	{
		// Resends the type and recastid from the last selection with is_start 1. IsStart is set to
		// match, so the response raises IsStartRecastResult and the screen clears.
		ASObject _asObj				= new ASObject();
		_asObj["type"]				= mType;
		_asObj["recastid"]			= mRecastid;
		_asObj["is_start"]			= 1;
		mDragonModel.IsStart		= 1;
		mDragonModel.DoStartRecastRequest(_asObj);
	}

	public void OnIsStartRecastResult()
	{
		Clean();
	}

	private void OnRecastDone(object data)
	{
		OnIsStartRecastResult();
	}

	private void OnClickRender(GameObject go)
	{
		// OnRecast receives the dialog's result under the tag "Recast".
		DragonSelectController.Show (mMajorType, OnRecast, "Recast", mSelectItems);
	}

	private void OnRecast(string type, object sender, object data)
	{
		if (type == "Recast")
		{
			mMajorType							= (int)sender;
			mSelectItems						= new ArrayList();
			ArrayList selectItems				= (ArrayList)data;
			for (int i=0; i < selectItems.Count; i++)
			{
				mSelectItems.Add(selectItems[i]);
			}
			if (mSelectItems.Count > 0)
			{
				// Only the first selected item is used. Each branch fills the slot display, the
				// request's recastid and type, and a one-count ResourceValue for the item itself,
				// which the model appends to the returned rewards. A major type matching no branch
				// resends the previous type and recastid.
				ResourceValue resValue			= new ResourceValue();

				if (mMajorType == (int)MajorType.HERO)
				{
					mMaterialRenders.SetData(mSelectItems[0] as HeroValue);
					mRecastid					= (mSelectItems[0] as HeroValue).htid;
					resValue.id					= (mSelectItems[0] as HeroValue).hero_id;
					resValue.num				= 1;
					resValue.ctype				= "hero";
					mType						= (int)RecastType.HERO;
				}

				if (mMajorType == (int)MajorType.EQUIP)
				{
					mMaterialRenders.SetData(mSelectItems[0] as CopyEquipValue);
					mRecastid					= (mSelectItems[0] as CopyEquipValue).etid;
					resValue.id					= (mSelectItems[0] as CopyEquipValue).item_id;
					resValue.num				= 1;
					resValue.ctype				= "item";
					resValue.bid				= (int)EquipType.EQUIP;
					mType						= (int)RecastType.EQUIP;
				}

				if (mMajorType == (int)MajorType.TREASURE)
				{
					mMaterialRenders.SetData(mSelectItems[0] as TreasureValue);
					mRecastid					= (mSelectItems[0] as TreasureValue).etid;
					resValue.id					= (mSelectItems[0] as TreasureValue).item_id;
					resValue.num				= 1;
					resValue.ctype				= "treasure";
					resValue.bid				= (int)EquipType.TREASURE;
					mType						= (int)RecastType.TREASURE;
				}

				if (mMajorType == (int)MajorType.FASHIONS)
				{
					mMaterialRenders.SetData(mSelectItems[0] as EquipDressValue);
					mRecastid					= (mSelectItems[0] as EquipDressValue).etid;
					resValue.id					= (mSelectItems[0] as EquipDressValue).item_id;
					resValue.num				= 1;
					resValue.ctype				= "dress";
					resValue.bid				= (int)EquipType.DRESS;
					mType						= (int)RecastType.DRESS;
				}

				ASObject _asObj				= new ASObject();
				_asObj["type"]				= mType;
				_asObj["recastid"]			= mRecastid;
				// is_start 0 asks only for a preview; with IsStart 0 on the model, the response
				// raises StartRecastResult.
				_asObj["is_start"]			= 0;
				mDragonModel.IsStart		= 0;
				mDragonModel.Item			= resValue;
				mDragonModel.DoStartRecastRequest(_asObj);

			}
			else
			{
				// An empty selection resets the screen instead of sending a request.
				Clean();
			}
		}
	}

	private void OnStartRecastResult(object data)
	{
		// Rewards stays null until the model's first recast response sets it, so nothing is shown
		// before then.
		if (mDragonModel.Rewards == null)
		{
			return;
		}
		mBtnPreview.isEnabled		= true;
		mBtnRecast.isEnabled		= true;
		SetTweenScale(mBtnRecast.isEnabled);

		ArrayList rewards			= new ArrayList();
		for (int i=0; i<mDragonModel.Rewards.Count; i++)
		{
			if (mDragonModel.Rewards[i].bid == (int)EquipType.SILVER)
			{
				mDragonModel.Rewards[i].ctype = "resource";
			}
			// Entries are converted by their bid; a bid of 0 falls back to ToValue, and entries
			// that convert to null are left out of the popup.
			object obj				= mDragonModel.Rewards[i].ToValueByBID();
			if (mDragonModel.Rewards[i].bid == 0)
			{
				obj					= mDragonModel.Rewards[i].ToValue();
			}
			if (obj != null)
			{
				rewards.Add(obj);
			}
		}
		// The popup only stores the list here; its CommitData builds the item renderers from it.
		mRewardPopup.Data			= rewards;

		mLblMoney.text				= mDragonModel.Gold.ToString();
		mLblMoney.MakePixelPerfect();
	}
	
	private void OnClickPreview()
	{
		AudioManager.GetInstance().PlaySound("icon_button");
		mRewardPopup.InvalidNow();
		mRewardPopup.gameObject.SetActive(true);
	}

	private void OnClickExplain()
	{
		AudioManager.GetInstance().PlaySound("icon_button");
		mExplain.gameObject.SetActive(true);
	}

	/* -----------------Clean---------------*/
	public void Clean()
	{
		// A destroyed or unassigned Unity object tests as false, so this skips the reset when
		// Clean runs before Start or after destruction. Disabling the recast button also stops its
		// pulse.
		if (mLblMoney)
		{
			mLblMoney.text			= string.Empty;
			mBtnRecast.isEnabled	= false;
			mBtnPreview.isEnabled	= false;
			mMaterialRenders.SetData(null);
			SetTweenScale(mBtnRecast.isEnabled);
		}
	}
}
