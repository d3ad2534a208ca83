// Bag protocol (module 3; EquipModel shares 3,5 and 3,8 for its own bids):
//   3,5  sell        request {bid (6 items, 3 treasures), istr "etid:num|..."}  reply {actionResult}
//   3,8  expand      request {bid}                          reply {actionResult}
//   3,13 use item    request {etid, num, inkey}             reply {actionResult, list [ResourceValue]}
//   3,14 rename      request {nickname} (uses a rename card)  reply {actionResult}
//   3,15 strengthen  request {etid, istr "etid,etid,..."}    reply {actionResult, datavo (TreasureValue)}
//   3,16 refine      request {etid}                         reply {actionResult, datavo (TreasureValue)}
// The items used, sold or consumed and the renamed player come in a (2,2) push.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps GlobalModel's item and treasure lists in ListCollections built on first request and keeps
/// them in step through the Update methods. It also sends the bag requests and turns the replies
/// into observer notifications.
/// </summary>
public class BagModel : Model
{
    /// <summary>
    /// 0 makes BagController open on the item tab, and any other value opens the treasure tab.
    /// BagController sets it back to 0 when it is destroyed.
    /// </summary>
    public static int DefaultOpen = 0;             //  a static variable
    
    private GlobalModel mGlobalModel;
    private SocketManager mSocketManager;
    /// <summary>
    /// All four collections stay null until their Get method builds them, and Clear sets them back
    /// to null. The Update methods leave a null collection alone, so changes made in the meantime
    /// are picked up when it is next built from GlobalModel.
    /// </summary>
    private ListCollection mDirectCollection;
    private ListCollection mTreasureCollection;
    private ListCollection mDirectSellCollection;
    private ListCollection mTreasureSellCollection;

    public BagModel()
    {
        // Callbacks are registered when the model is constructed. From then on, replies to these
        // six commands reach this instance, including 3,5 and 3,8 replies sent for EquipModel's
        // bids.
        mGlobalModel = ModelManager.GetModel<GlobalModel>();
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterCallback(3, 5, SellItemCallback, true);
        mSocketManager.RegisterCallback(3, 8, ExpandBagCallback, true);
        mSocketManager.RegisterCallback(3, 13, UseDirectCallback, true);
        mSocketManager.RegisterCallback(3, 14, ChangeNameCallback, true);
        mSocketManager.RegisterCallback(3, 15, StrengthenTreasureCallback, true);
        mSocketManager.RegisterCallback(3, 16, RefineTreasureCallback, true);
    }

    private void SellItemCallback(ASObject response, ASObject request)
    {
        // The bid is read back from the request this client sent. Bids other than 6 and 3 are
        // ignored, so other users of the command do not trigger SellSucceed.
        int bid = (int)request["bid"];
        if (bid != 6 && bid != 3)
        {
            return;
        }

        if (ActionResult.Check(response, true))
        {
            // Both bids raise the same SellSucceed event with no data, so the controller tells
            // them apart by its active tab.
            if (bid == 6)
            {
                NotifyAnObserver("SellSucceed", null);
            }
            else if (bid == 3)
            {
                NotifyAnObserver("SellSucceed", null);
            }
        }
    }

    private void ExpandBagCallback(ASObject response, ASObject request)
    {
        int bid = (int)request["bid"];
        if (bid != 6 && bid != 3)
        {
            return;
        }

        if (ActionResult.Check(response, true))
        {
            // Raises the limit by the five slots bought, and BagController then prices the next
            // purchase from the new limit. For example, a max_treasure of 50 becomes 55, so the
            // next treasure expansion costs 50.
            if (bid == 6)
            {
                mGlobalModel.User.max_direct += 5;
            }
            else
            {
                mGlobalModel.User.max_treasure += 5;
            }
            
            NotifyAnObserver("ExpandSucceed", null);
        }
    }

    private void UseDirectCallback(ASObject response, ASObject request)
    {
        if (request.ContainsKey("type"))
        {
            // Patch for client
            return;
        }
		
        if (ActionResult.Check(response["actionResult"], true))
        {
            List<ResourceValue> list = ObjectHelper.Get<List<ResourceValue>>(response["list"]);
			
            // A single reward of a known currency type is shown as a short label. Any other type,
            // several rewards, or an empty list goes to RewardPopup.
            if (list.Count == 1)
            {
                if (list[0].ctype == "silver")
                {
                    LabelAlert.Show("You obtained " + list[0].num + " Silver");
                }
                else if (list[0].ctype == "gold")
                {
                    LabelAlert.Show("You obtained " + list[0].num + " Ingot");
                }
                else if (list[0].ctype == "order")
                {
                    LabelAlert.Show("You obtained " + list[0].num + "  Vit");
                }
                else if (list[0].ctype == "endurace")
                {
                    LabelAlert.Show("You obtained " + list[0].num + "  Sta");
                }
                else
                {
                    RewardPopup.Show(list, (EventHandler)null, string.Empty);
                }
            }
            else
            {
                RewardPopup.Show(list, (EventHandler)null, string.Empty);
            }
        }
    }

    private void ChangeNameCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Only raises ChangeNameSucceed, with no data.
            NotifyAnObserver("ChangeNameSucceed", null);
        }
    }

    private void StrengthenTreasureCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], true))
        {
            // The reply treasure goes through GlobalModel.UpdateTreasure first, and the value it
            // returns is what observers receive with StrengthenSucceed.
            TreasureValue treasure = ObjectHelper.Get<TreasureValue>(response["datavo"]);
            treasure = mGlobalModel.UpdateTreasure(treasure);
            NotifyAnObserver("StrengthenSucceed", treasure);
        }
    }

    private void RefineTreasureCallback(ASObject response, ASObject request)
    {
        // Unlike the other replies, this check runs with false, and on failure the server's
        // message from this actionResult is shown.
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		
        if (ActionResult.Check(response["actionResult"], false))
        {
            TreasureValue treasure = ObjectHelper.Get<TreasureValue>(response["datavo"]);
            treasure = mGlobalModel.UpdateTreasure(treasure);
            NotifyAnObserver("RefineSucceed", treasure);
        }
        else
        {
            LabelAlert.Show(result.msg);
        }
    }

    /// <summary>
    /// Linear scan by etid that returns the first match. It returns null when the collection is
    /// unbuilt or holds no such etid. The three lookups below work the same way on their own
    /// collections.
    /// </summary>
    private DirectValue GetDirectByTID(int tid)
    {
        if (mDirectCollection != null)
        {
            for (int i = 0; i < mDirectCollection.Count; i++)
            {
                DirectValue value = mDirectCollection[i] as DirectValue;
                if (value.etid == tid)
                {
                    return value;
                }
            }
        }
        return null;
    }

    private DirectCheckValue GetDirectSellByTID(int tid)
    {
        if (mDirectSellCollection != null)
        {
            for (int i = 0; i < mDirectSellCollection.Count; i++)
            {
                DirectCheckValue value = mDirectSellCollection[i] as DirectCheckValue;
                if (value.direct.etid == tid)
                {
                    return value;
                }
            }
        }
        return null;
    }

    private TreasureValue GetTreasureByTID(int tid)
    {
        if (mTreasureCollection != null)
        {
            for (int i = 0; i < mTreasureCollection.Count; i++)
            {
                TreasureValue value = mTreasureCollection[i] as TreasureValue;
                if (value.etid == tid)
                {
                    return value;
                }
            }
        }
        return null;
    }

    private TreasureCheckValue GetTreasureSellByTID(int tid)
    {
        if (mTreasureSellCollection != null)
        {
            for (int i = 0; i < mTreasureSellCollection.Count; i++)
            {
                TreasureCheckValue value = mTreasureSellCollection[i] as TreasureCheckValue;
                if (value.treasure.etid == tid)
                {
                    return value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A new etid is appended. An existing entry whose num is 0 is removed, and any other entry is
    /// refreshed in place through UpdateItem.
    /// </summary>
    public void UpdateDirect(DirectValue direct)
    {
        if (mDirectCollection == null)
        {
            return;
        }

        DirectValue tmp = GetDirectByTID(direct.etid);
        if (tmp == null)
        {
            mDirectCollection.Add(direct);
        }
        else
        {
            if (tmp.num == 0)
            {
                mDirectCollection.Remove(tmp);
            }
            else
            {
                mDirectCollection.UpdateItem(tmp);
            }
        }
    }

    public void UpdateDirectForSell(DirectValue direct)
    {
        if (mDirectSellCollection == null)
        {
            return;
        }

        // An unknown etid gets a new DirectCheckValue wrapper. The removal check reads the num of
        // the wrapped value.
        DirectCheckValue tmp = GetDirectSellByTID(direct.etid);
        if (tmp == null)
        {
            tmp = new DirectCheckValue();
            tmp.direct = direct;
            mDirectSellCollection.Add(tmp);
        }
        else
        {
            if (tmp.direct.num == 0)
            {
                mDirectSellCollection.Remove(tmp);
            }
            else
            {
                mDirectSellCollection.UpdateItem(tmp);
            }
        }
    }

    /// <summary>
    /// Same add, remove or refresh rule as UpdateDirect, applied to treasures.
    /// </summary>
    public void UpdateTreasure(TreasureValue treasure)
    {
        if (mTreasureCollection == null)
        {
            return;
        }

        TreasureValue tmp = GetTreasureByTID(treasure.etid);
        if (tmp == null)
        {
            mTreasureCollection.Add(treasure);
        }
        else
        {
            if (tmp.num == 0)
            {
                mTreasureCollection.Remove(tmp);
            }
            else
            {
                mTreasureCollection.UpdateItem(tmp);
            }
        }
    }

    public void UpdateTreasureForSell(TreasureValue treasure)
    {
        if (mTreasureSellCollection == null)
        {
            return;
        }

        // Treasure counterpart of UpdateDirectForSell, which wraps new etids in a
        // TreasureCheckValue.
        TreasureCheckValue tmp = GetTreasureSellByTID(treasure.etid);
        if (tmp == null)
        {
            tmp = new TreasureCheckValue();
            tmp.treasure = treasure;
            mTreasureSellCollection.Add(tmp);
        }
        else
        {
            if (tmp.treasure.num == 0)
            {
                mTreasureSellCollection.Remove(tmp);
            }
            else
            {
                mTreasureSellCollection.UpdateItem(tmp);
            }
        }
    }

    /// <summary>
    /// majorType goes out as bid, which SellItemCallback reads back from the request to filter
    /// replies.
    /// </summary>
    public void DoSellItem(int majorType, string istr)
    {
        ASObject request = new ASObject();
        request["bid"] = majorType;
        request["istr"] = istr;
        mSocketManager.PushMessage(3, 5, request);
    }

    /// <summary>
    /// Same bid rule as DoSellItem. ExpandBagCallback uses it to decide which limit grows.
    /// </summary>
    public void DoExpandBag(int majorType)
    {
        ASObject request = new ASObject();
        request["bid"] = majorType;
        mSocketManager.PushMessage(3, 8, request);
    }

    /// <summary>
    /// inkey defaults to 0, which is what BagController's single-item use sends.
    /// </summary>
    public void DoUseDirect(int tid, int num, int inkey = 0)
    {
        ASObject request = new ASObject();
        request["etid"] = tid;
        request["num"] = num;
        // Patch for client
        request["inkey"] = inkey;
        mSocketManager.PushMessage(3, 13, request);
    }

    public void DoChangeName(string nickname)
    {
        ASObject request = new ASObject();
        request["nickname"] = nickname;
        mSocketManager.PushMessage(3, 14, request);
    }

    public void DoStrengthen(int tid, string istr)
    {
        ASObject request = new ASObject();
        request["etid"] = tid;
        request["istr"] = istr;
        mSocketManager.PushMessage(3, 15, request);
    }

    public void DoRefine(int tid)
    {
        ASObject request = new ASObject();
        request["etid"] = tid;
        mSocketManager.PushMessage(3, 16, request);
    }

    /// <summary>
    /// Built once from GlobalModel.Direct and sorted with DirectComparer. Later calls return the
    /// same instance, which UpdateDirect keeps current until Clear.
    /// </summary>
    public ListCollection GetAllDirect()
    {
        if (mDirectCollection == null)
        {
            List<DirectValue> list = mGlobalModel.Direct;
            mDirectCollection = new ListCollection(list);
            mDirectCollection.Sort(DirectComparer.Instance);
        }
        return mDirectCollection;
    }

    /// <summary>
    /// Treasure counterpart of GetAllDirect, sorted with TreasureComparer.
    /// </summary>
    public ListCollection GetAllTreasures()
    {
        if (mTreasureCollection == null)
        {
            List<TreasureValue> list = mGlobalModel.Treasures;
            mTreasureCollection = new ListCollection(list);
            mTreasureCollection.Sort(TreasureComparer.Instance);
        }
        return mTreasureCollection;
    }

    public ListCollection GetAllDirectForSell()
    {
        if (mDirectSellCollection == null)
        {
            List<DirectValue> list = mGlobalModel.Direct;
            // The list is sorted first because the sell collection is filled in list order. Only
            // items whose XML sell_able is 1 are wrapped.
            list.Sort(DirectComparer.Instance);
			
            mDirectSellCollection = new ListCollection();
            for (int i = 0; i < list.Count; i++)
            {
                XmlItemDirect xmlData = XmlModel.Get<XmlItemDirect>(list[i].item_id);
                if (xmlData.sell_able == 1)
                {
                    DirectCheckValue check = new DirectCheckValue();
                    check.direct = list[i];
                    mDirectSellCollection.Add(check);
                }
            }
        }
        else
        {
            // On later calls the wrappers are kept and only their selections are cleared, so each
            // sell popup opens with nothing selected.
            for (int i = 0; i < mDirectSellCollection.Count; i++)
            {
                DirectCheckValue tmp = mDirectSellCollection[i] as DirectCheckValue;
                tmp.isSelected = false;
            }
        }

        return mDirectSellCollection;
    }

    public ListCollection GetAllTreasureForSell()
    {
        if (mTreasureSellCollection == null)
        {
            List<TreasureValue> list = mGlobalModel.Treasures;
            list.Sort(TreasureComparer.Instance);
			
            mTreasureSellCollection = new ListCollection();
            for (int i = 0; i < list.Count; i++)
            {
                // Treasures with hpos above 0 are left out of the sell list.
                if (list[i].hpos > 0)
                {
                    continue;
                }
				
                XmlItemTreasure xmlData = XmlModel.Get<XmlItemTreasure>(list[i].item_id);
                if (xmlData.sell_able == 1)
                {
                    TreasureCheckValue check = new TreasureCheckValue();
                    check.treasure = list[i];
                    check.isSelected = false;
                    mTreasureSellCollection.Add(check);
                }
            }
        }
        else
        {
            for (int i = 0; i < mTreasureSellCollection.Count; i++)
            {
                TreasureCheckValue tmp = mTreasureSellCollection[i] as TreasureCheckValue;
                tmp.isSelected = false;
            }
        }

        return mTreasureSellCollection;
    }

    /// <summary>
    /// Empties and drops all four collections, so the next Get call rebuilds each one from
    /// GlobalModel. Treasures also lose their isNew mark first, which is the mark CheckTreasureFlag
    /// reads to show the NEW marker.
    /// </summary>
    public void Clear()
    {
        if (mDirectCollection != null)
        {
            mDirectCollection.Clear();
            mDirectCollection = null;
        }

        if (mTreasureCollection != null)
        {
            foreach (object item in mTreasureCollection)
            {
                TreasureValue tmp = item as TreasureValue;
                tmp.isNew = false;
            }

            mTreasureCollection.Clear();
            mTreasureCollection = null;
        }
		
        if (mDirectSellCollection != null)
        {
            mDirectSellCollection.Clear();
            mDirectSellCollection = null;
        }
		
        if (mTreasureSellCollection != null)
        {
            mTreasureSellCollection.Clear();
            mTreasureSellCollection = null;
        }
    }
}
