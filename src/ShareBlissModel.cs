/*
 * Loads the share reward list from the server and keeps it in a ListCollection that the list view
 * displays. InitCallback reads the reply into mData, and UpdateShareBlissItemCollection orders it.
 * The first fill replaces the collection and posts InitSucceed, while later refreshes update
 * matching items in place. DoGetReward remembers the sid it asked for, and GetRewardCallback shows
 * the rewards and marks that sid as collected with hget 2.
 */
using System;
using System.Collections.Generic;

public class ShareBlissModel : Model,IModel, IShareBlissModel
{
    private SocketManager mSocket;


    private ShareBlissValue mData;

    public ListCollection mShareBlissItemListCollection;

    /// <summary>
    /// sid of the most recent reward request, read back by UpdateRewardState.
    /// </summary>
    private int mSid;


    public ShareBlissModel()
    {
        mSocket = SocketManager.GetInstance();
        mSocket.RegisterCallback(24, 25, InitCallback);
        mSocket.RegisterCallback(24, 26, GetRewardCallback);
        mShareBlissItemListCollection = new ListCollection();
    }

    private void InitCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            mData = ObjectHelper.Get<ShareBlissValue>(response);
            UpdateShareBlissItemCollection();
        }
    }

    private void GetRewardCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            List<ResourceValue> list = ObjectHelper.Get<List<ResourceValue>>(response["rewardinfo"]);

            RewardPopup.Show(list, null);
            UpdateRewardState();
        }
    }

    private void UpdateRewardState()
    {
        for (int i = 0; i < mShareBlissItemListCollection.Count; i++)
        {
            ShareBlissItemValue value = mShareBlissItemListCollection[i] as ShareBlissItemValue;
            if (value.sid == mSid)
            {
                // Marks the claimed item with hget 2 and refreshes its row.
                value.hget = 2;
                mShareBlissItemListCollection.UpdateItem(value);
            }
        }
    }

    private void UpdateShareBlissItemCollection()
    {
        // Orders items by hget, with 1 first, then 0, then 2; hget values 2, 0, 1 come out as 1,
        // 0, 2. Items with any other hget are left out.
        ListCollection tempListCollection = new ListCollection();
        for (int i = 0; i < mData.listInfo.Count; i++)
        {
            if (mData.listInfo[i].hget == 1)
            {
                tempListCollection.Add(mData.listInfo[i]);
            }
        }
        for (int i = 0; i < mData.listInfo.Count; i++)
        {
            if (mData.listInfo[i].hget == 0)
            {
                tempListCollection.Add(mData.listInfo[i]);
            }
        }
        for (int i = 0; i < mData.listInfo.Count; i++)
        {
            if (mData.listInfo[i].hget == 2)
            {
                tempListCollection.Add(mData.listInfo[i]);
            }
        }

        // When items are already shown, only hget and cur_num of items with a matching sid are
        // updated, keeping the current order; items whose sid is not already present are not
        // added.
        if (mShareBlissItemListCollection.Count > 0)
        {
            for (int i = 0; i < tempListCollection.Count; i++)
            {
                ShareBlissItemValue data = tempListCollection[i] as ShareBlissItemValue;
                for (int j = 0; j < mShareBlissItemListCollection.Count; j++)
                {
                    ShareBlissItemValue value = mShareBlissItemListCollection[j] as ShareBlissItemValue;
                    if (data.sid == value.sid)
                    {
                        value.hget = data.hget;
                        value.cur_num = data.cur_num;
                        mShareBlissItemListCollection.UpdateItem(value);
                    }
                }
            }
        }
        else
        {
            // An empty collection is replaced outright, and InitSucceed tells the controller to
            // bind the new one.
            mShareBlissItemListCollection = tempListCollection;
            NotifyAnObserver("InitSucceed", null);
        }
    }

    public ShareBlissValue Data
    {
        get { return mData; }
    }

    public ListCollection ShareBlissItemListCollection
    {
        get
        {
            return mShareBlissItemListCollection;
        }
    }

    public void DoInitialize()
    {
        // The init request carries no payload.
        mSocket.PushMessage(24, 25, null);
    }

    public void DoGetReward(int sid)
    {
        mSid = sid;
        ASObject data = new ASObject();
        data["sid"] = sid;
        mSocket.PushMessage(24, 26, data);
    }
}
