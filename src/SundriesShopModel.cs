/*
 * Talks to the server for the sundries shop through two socket messages: 24/30 loads the shop and
 * 24/31 buys one unit. A successful load stores the payload, rebuilds a sorted ListCollection of
 * its rows and notifies INIT_SUCCEED observers. A successful purchase shows the rewards and lowers
 * the remaining count of the row named by buyId. When that row runs out, the shop is loaded again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class SundriesShopModel : Model,IModel, ISundriesShopModel
{
    private SocketManager mSocket;
    private SundriesShopValue mData;
    private ListCollection mSundriessShopGoodsListCollection;
    /// <summary>
    /// The id of the latest purchase request, used to find the row when the buy response arrives.
    /// </summary>
    private int buyId;

    public SundriesShopModel()
    {
        mSocket = SocketManager.GetInstance();
        mSocket.RegisterCallback(24, 30, InitCallback, true);
        mSocket.RegisterCallback(24, 31, BuyShopGoodsCallback, true);
    }

    private void InitCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL) == true)
        {
            mData = ObjectHelper.Get<SundriesShopValue>(response);
            UpdateSundriessShopListCollection();
            NotifyAnObserver(SundriesShopType.INIT_SUCCEED, mData);
        }
    }

    private void BuyShopGoodsCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL) == true)
        {
            List<ResourceValue> value = ObjectHelper.Get<List<ResourceValue>>(response["rewardinfo"]);
            RewardPopup.Show(value);
            UpdateShopGoodsState();
        }
    }

    /// <summary>
    /// Each row whose id matches loses one from hnum and is pushed back to the collection. At zero
    /// or below a fresh load is requested, and that load replaces the whole collection.
    /// </summary>
    private void UpdateShopGoodsState()
    {
        for (int i = 0; i < mSundriessShopGoodsListCollection.Count; i++)
        {
            SundriesShopItemValue value = mSundriessShopGoodsListCollection[i] as SundriesShopItemValue;
            if (value.id == buyId)
            {
                value.hnum--;
                mSundriessShopGoodsListCollection.UpdateItem(value);
                if (value.hnum <= 0)
                {
                    mSocket.PushMessage(24, 30, null);
                }
            }
        }
    }
    private void UpdateSundriessShopListCollection()
    {
        if (mSundriessShopGoodsListCollection != null)
        {
            // The old collection is emptied and replaced rather than reused, so anything bound to
            // it must take the new one from SundriessShopGoodsListCollection.
            mSundriessShopGoodsListCollection.Clear();
            mSundriessShopGoodsListCollection = null;
        }
        mSundriessShopGoodsListCollection = new ListCollection();
        for (int i = 0; i < mData.listInfo.Count; i++)
        {
            mSundriessShopGoodsListCollection.Add(mData.listInfo[i] as object);
        }
        ((ArrayList)mSundriessShopGoodsListCollection).Sort(SundriesShopItemValueComparer.Instance);
    }

    public void DoInitialize()
    {
        mSocket.PushMessage(24, 30, null);
    }

    public void DoBuyShopGoods(int id)
    {
        buyId = id;
        ASObject content = new ASObject();
        content["id"] = id;
        content["num"] = 1;
        mSocket.PushMessage(24, 31, content);
    }

    #region 属性

    public ListCollection SundriessShopGoodsListCollection {
        get
        {
            return this.mSundriessShopGoodsListCollection;
        }
    }


    public SundriesShopValue Data
    {
        get
        {
            return mData;
        }
    }
    #endregion
}
