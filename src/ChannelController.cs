/*
 * Runs a channel picker with two "recent channel" slots and a tiled list of every channel, all
 * wired to OnTriggerEvent. A pick marks the matching recent slot as selected, hands the channel to
 * the LoginModel through SetChannel and hides the window. When Start finds the model's channel
 * collection not yet loaded, it subscribes to LoadComplete and fills the list once it arrives.
 * OnDestroy drops that subscription.
 */
using System;
using UnityEngine;

public class ChannelController : MonoBehaviour 
{
    private UIChannelItemRenderer mLastChannel1;
    private UIChannelItemRenderer mLastChannel2;
    private UIListLayoutTiled mLayout;
    private LoginModel mModel;
	
	private void Start () 
    {
        mLastChannel1 = UnityHelper.Get<UIChannelItemRenderer>(transform, "LastChannel/Channel1");
        mLastChannel2 = UnityHelper.Get<UIChannelItemRenderer>(transform, "LastChannel/Channel2");
        mLastChannel1.eventHandler = OnTriggerEvent;
        mLastChannel2.eventHandler = OnTriggerEvent;
        mLayout = UnityHelper.Get<UIListLayoutTiled>(transform, "ScrollView/Layout");
        mLayout.EventHandler = OnTriggerEvent;

        mLayout.ItemRenderer = AssetManager.LoadAtModule("ChannelItemRenderer", "Login");
        UIButton closeButton = UnityHelper.Get<UIButton>(transform, "Close");
        EventDelegate.Add(closeButton.onClick, OnClose);
        mModel = ModelManager.GetModel<LoginModel>();
        // A recent slot is activated only when its stored name is non-empty, so inactive slots are
        // skipped by UpdateLastChannel and their Data is never read.
        if (mModel.LastChannel1.name != string.Empty)
        {
            mLastChannel1.gameObject.SetActive(true);
            mLastChannel1.Data = mModel.LastChannel1;
        }
        if (mModel.LastChannel2.name != string.Empty)
        {
            mLastChannel2.gameObject.SetActive(true);
            mLastChannel2.Data = mModel.LastChannel2;
        }
        // A null collection means the list has not arrived yet, so the layout is filled later by
        // OnLoadComplete instead of now.
        if (mModel.ChannelCollection == null)
        {
            mModel.AddObserver("LoadComplete", OnLoadComplete);
        }
        else
        {
            mLayout.DataProvider = mModel.ChannelCollection;
        }
          
    }

    /// <summary>
    /// Matching is by name only. A slot is redrawn only when its selected flag actually flips.
    /// Example: slots "A" (selected) and "B"; picking "B" flips both and redraws both, and picking
    /// an unrelated "C" from the list clears "A" only.
    /// </summary>
    private void UpdateLastChannel(ChannelValue val)
    {
        if (mLastChannel1.gameObject.activeSelf)
        {
            ChannelValue value1 = mLastChannel1.Data as ChannelValue;
            bool selected = val.name == value1.name;
            if (value1.isSelected != selected)
            {
                value1.isSelected = selected;
                mLastChannel1.InvalidNow();
            }
        }
        if (mLastChannel2.gameObject.activeSelf)
        {
            ChannelValue value2 = mLastChannel2.Data as ChannelValue;
            bool selected = val.name == value2.name;
            if (value2.isSelected != selected)
            {
                value2.isSelected = selected;
                mLastChannel2.InvalidNow();
            }
        }
    }

    private void OnDestroy()
    {
        // Clearing mModel makes a repeated call a no-op.
        if (mModel != null)
        {
            mModel.RemoveObserver("LoadComplete", OnLoadComplete);
            mModel = null;
        }
    }

    private void OnTriggerEvent(string type, object data)
    {
        ChannelValue val = data as ChannelValue;
        UpdateLastChannel(val);
        // The model is told before the window hides, so its observers see the new channel first.
        mModel.SetChannel(val, true);
        OnClose();
    }

    private void OnLoadComplete(object data)
    {
        mLayout.DataProvider = mModel.ChannelCollection;
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }
}
