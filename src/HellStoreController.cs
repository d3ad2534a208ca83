/*
 * Hell store screen built on the secret store controller: it reuses the base layout, hides the
 * parts it does not use and drives eight goods slots from the hell store model. InitEvent
 * registers model observers and sends the open request. Each successful open refreshes the labels,
 * restarts the free-refresh countdown and fills the slots. Buying and refreshing go through the
 * model, whose callbacks reopen the store, so changes reach the screen through the open event.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地狱商店 
/// </summary>
public class HellStoreController : SecretStoreController
{

	private IHellStoreModel mModel;
	private List<UIHellStoreItemRenderer> mHellStoreItems;
	private GlobalModel mGlobalModel;

	// Use this for initialization
	protected override void InitView()
	{
		base.InitView();

		mTitle.text = "Hell Merchant";

        mJingyuanIcon.gameObject.SetActive(false);
        mLabelJingyuan.gameObject.SetActive(false);
        mLabelJingyuanValue.gameObject.SetActive(false);
        mButtonDragon.gameObject.SetActive(false);

        mBack.gameObject.SetActive(true);
        mBack.transform.localPosition = new Vector3(261,-161,0);
        
    }

    protected override void InitEvent()
	{
		mGlobalModel = ModelManager.GetModel<GlobalModel>();
		mModel = ModelManager.GetModel("HellStoreModel") as IHellStoreModel;
		// The open callback is registered before DoOpenHellStore is sent below, so the first open
		// response is handled.
		mModel.AddHellStoreCallback();

		// Add event
		mModel.AddObserver(HellStoreEventType.OPEN_HELL_STORE_SUCCEED, OnOpenHellStoreSucceed);
		mModel.AddObserver(HellStoreEventType.BUY_HELL_STORE_ITEM_SUCCEED, OnBuyHellStoreItemSucceed);
		mModel.AddObserver(HellStoreEventType.REFRESH_HELL_STORE_ITEM_SUCCEED, OnRefreshHellStoreSucceed);

		mModel.DoOpenHellStore();
		EventDelegate.Add(mButtonRefresh.onClick, OnRefreshHellStore);
	    EventDelegate.Add(mButtonDragon.onClick, OnClickBackHellBattle);
	    EventDelegate.Add(mBack.onClick, OnClickBackHellBattle);
	}

	// On destroy
	protected override void OnDestroy()
	{
		UpdateManager.GetInstance().RemoveTimerHandler(UpdataCountDownTime);
		if (mModel != null)
		{
			((IModel)mModel).RemoveObserver(HellStoreEventType.OPEN_HELL_STORE_SUCCEED, OnOpenHellStoreSucceed);
			((IModel)mModel).RemoveObserver(HellStoreEventType.BUY_HELL_STORE_ITEM_SUCCEED, OnBuyHellStoreItemSucceed);
			((IModel)mModel).RemoveObserver(HellStoreEventType.REFRESH_HELL_STORE_ITEM_SUCCEED, OnRefreshHellStoreSucceed);

			mModel = null;
		}
	}
	
	// On success
	private void OnOpenHellStoreSucceed(object data)
	{
		// The entry returned for id 12093 may be null; its num sets the count of paid refreshes.
		var direct = mGlobalModel.GetDirectByID(12093);
		if(mModel.HellStoreValue.fcount > 0)
		{
			mLabelRefreshTime.text = "Free refresh:[00FF00]" + mModel.HellStoreValue.fcount + "[-] times";
		}
		else if(direct != null)
		{
			// Paid refreshes are num divided by 10, the per-refresh cost shown in the tip: a num
			// of 35 shows 3 times.
			mLabelRefreshTime.text = "[FF7F24]Psyche Wood can refresh[-][00FF00]" + Mathf.Floor((direct.num/10)) + "[-][FF7F24] times[-]";
		}
		else
		{
			mLabelRefreshTime.text = "[FF7F24]Psyche Wood can refresh[-][00FF00]"+0+"[-][FF7F24] times[-]";
		}
		mLabelRefreshTip.text = "[FFFF00]Use[-][FFFF00]" + 10 + "[-][FFFF00]Psyche Wood can be refreshed once[-]";
		// A positive ctime starts the countdown; removing the handler first keeps a single timer
		// running when the store reopens while one is active.
		if (mModel.HellStoreValue.ctime > 0)
		{
			mCountDownTime = mModel.HellStoreValue.ctime;

			UpdateManager.GetInstance().RemoveTimerHandler(UpdataCountDownTime);
			UpdateManager.GetInstance().AddTimerHandler(UpdataCountDownTime, 1, -1);
		}

		UpdateUserInfo();
		UpdateGoods();
	}
	
	// On buy item
	private void OnBuyHellStoreItemSucceed(object data)
	{
	}
	
	// On refresh store
	private void OnRefreshHellStoreSucceed(object data)
	{
	}
	
	// Create shop goods items
	protected override void CreateShopGoodsItems()
	{
		mHellStoreItems = new List<UIHellStoreItemRenderer>();

		GameObject asset = AssetManager.LoadAtModule("HellStoreItemRenderer", "HellStore");
		for (int i = 0; i < 8; i++)
		{
			GameObject go = GameObject.Instantiate(asset) as GameObject;
			go.transform.parent = mGoodsGrid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			UIHellStoreItemRenderer item = go.GetComponent<UIHellStoreItemRenderer>();
			mHellStoreItems.Add(item);

			// Add event
			item.eventHandler = OnClickBuy;
		}

        mGoodsGrid.Reposition();
	}
	
	// Update count down time
	protected override void UpdataCountDownTime()
	{
		mlabelRefreshCountDown.text = "Time till next free refresh：[00FF00]"
			+ TimeHelper.GetString(mCountDownTime) + "[-]";
		
		// The value is shown before it is decremented: from ctime 2 the label reads 2, 1, 0, and
		// on the next decrement to -1 the timer stops and the store is reopened, which restarts
		// the countdown if the new ctime is positive.
		mCountDownTime--;
		if(mCountDownTime < 0)
		{
			UpdateManager.GetInstance().RemoveTimerHandler(UpdataCountDownTime);
			
			mModel.DoOpenHellStore();
		}
	}
	
	// Click buy
	protected override void OnClickBuy(string type, object data)
	{
		// The selection is stored in the model before the buy request so the buy callback can mark
		// this item as exchanged.
		HellStoreItemValue val = data as HellStoreItemValue;
		mModel.UpdateSelected(val);
		mModel.DoBuyHellStoreItem(val.sid, val.id);
	}
	
	// Update goods
	protected override void UpdateGoods()
	{
		var listCollection = mModel.HellStoreItemCollection;
		
		for (int i = 0; i < listCollection.Count; i++)
		{
			// Slot i shows collection entry i; slots past the end of the collection keep their
			// previous data.
			mHellStoreItems[i].Data = listCollection[i];
		}
	}
	
	// On refresh
	private void OnRefreshHellStore()
	{
		AudioManager.PlayButtonSound();
		mModel.DoRefreshHellStore();
	}

    private void OnClickBackHellBattle()
    {
        ModuleManager.Show("HellBattle");
    }

}
