/// <summary>
/// 地狱商店
/// </summary>
using System;
using System.Collections.Generic;

/// <summary>
/// Client side of the hell store: it sends open, buy and refresh requests as messages (33, 10),
/// (33, 11) and (33, 12), keeps the last open response and notifies observers when it arrives.
/// </summary>
public class HellStoreModel : Model, IModel, IHellStoreModel
{
	private SocketManager mSocketManager;
	private ListCollection mHellStoreItemCollection;
	private HellStoreValue mHellStoreValue;
	private HellStoreItemValue mSelectedItem;

	public HellStoreModel() : base()
	{
		mSocketManager = SocketManager.GetInstance();
		// Buy and refresh responses are registered for the model's whole lifetime, while the open
		// response is registered separately through AddHellStoreCallback.
		mSocketManager.RegisterCallback(33, 11, OnBuyHellStoreItemCallback);
		mSocketManager.RegisterCallback(33, 12, OnRefreshHellStoreItemCallback);
	}
	
	public void AddHellStoreCallback()
	{
		mSocketManager.RegisterCallback(33, 10, OnOpenHellStoreCallback);
	}
	
	public void RemoveHellStoreCallback()
	{
		mSocketManager.RemoveCallback(33, 10, OnOpenHellStoreCallback);
	}
	
	// On open hell store callback
	private void OnOpenHellStoreCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
		{
			// Each successful open replaces the whole stored store state; observers receive no
			// payload and read HellStoreValue themselves.
			mHellStoreValue = ObjectHelper.Get<HellStoreValue>(response);
			
			NotifyAnObserver(HellStoreEventType.OPEN_HELL_STORE_SUCCEED, null);
		}
	}
	
	// On buy hell store item callback
	private void OnBuyHellStoreItemCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
		{
			if (mSelectedItem != null)
			{
				// The selected entry is marked as exchanged locally, then the store is reopened so
				// the server's state replaces it.
				mSelectedItem.has = 1;
				
				mHellStoreItemCollection.UpdateItem(mSelectedItem);
			}
			
			DoOpenHellStore();

			LabelAlert.Show("Exchanged successfully.");
			
			NotifyAnObserver(HellStoreEventType.BUY_HELL_STORE_ITEM_SUCCEED, null);
		}
	}
	
	// On refresh hell store item callback
	private void OnRefreshHellStoreItemCallback(ASObject response, ASObject request)
	{
		if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
		{
			LabelAlert.Show("Refreshed successfully");
			
			// A refresh only reopens the store; the screen is updated by the resulting open event,
			// not by REFRESH_HELL_STORE_ITEM_SUCCEED.
			DoOpenHellStore();
		}
	}

	// Get store item listCollection
	private ListCollection GetStoreItemListCollection()
	{
		// Every read of HellStoreItemCollection builds a new collection from shopList and clears
		// the previous one; before the first open response it returns null.
		if (mHellStoreValue == null)
		{
			return null;
		}

		if (mHellStoreItemCollection != null)
		{
			mHellStoreItemCollection.Clear();
			mHellStoreItemCollection = null;
		}
		
		List<HellStoreItemValue> items = mHellStoreValue.shopList;
		mHellStoreItemCollection = new ListCollection();
		for (int i = 0; i < items.Count; i++)
		{
			mHellStoreItemCollection.Add(items[i]);
		}

		return mHellStoreItemCollection;
	}

	// Update selected item
	public void UpdateSelected(HellStoreItemValue value)
	{
		if (mSelectedItem != value)
		{
			mSelectedItem = value;
		}
	}

	// Do open hell store
	public void DoOpenHellStore()
	{
		mSocketManager.PushMessage(33, 10);
	}
	
	// Do buy store item
	public void DoBuyHellStoreItem(int sid, int id)
	{
		ASObject request = new ASObject();
		request["sid"] = sid;
		request["id"] = id;
		
		mSocketManager.PushMessage(33, 11, request);
	}
	
	// Do refresh
	public void DoRefreshHellStore(int from = 0)
	{
		ASObject request = new ASObject();
		// from is 0 when the method is called without an argument.
		request["from"] = from;
		
		mSocketManager.PushMessage(33, 12, request);
	}

	public HellStoreValue HellStoreValue
	{
		get
		{
			return mHellStoreValue;
		}
	}

	public ListCollection HellStoreItemCollection
	{
		get
		{
			return GetStoreItemListCollection();
		}
	}
}
