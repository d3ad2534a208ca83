/*
 * Keeps one shared sell popup, in which each row of the given list carries a tick, and reports the
 * ticked items. Show creates the popup on first use and afterwards only swaps in a new renderer,
 * callback and list. Confirm hands the ticked items to the callback but leaves the popup open.
 * Reset then clears the ticks, and Close drops the shared instance so that the next Show builds a
 * new one.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The sell list of the bag, a tick per row; "Confirm" hands the ticked items to the callback as an
/// ArrayList.
/// </summary>
public class SellItemPopup : UIScriptBehaviour
{
    /// <summary>
    /// Set by the first Show and cleared only by OnClose; while it is set, every Show and Reset
    /// works on this one popup.
    /// </summary>
    private static SellItemPopup mInstance;

    private UIListContent mList;
    private GameObject mRenderer;
    private EventHandler mOnSell;

    public static void Show(ListCollection list, GameObject renderer, int bid, EventHandler onSell)
    {
        if (mInstance == null)
        {
            GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("SellItemPopup")) as GameObject;
            mInstance = go.GetComponent<SellItemPopup>();
            PopupManager.AddPopup(go, true, true);
        }
        mInstance.mRenderer = renderer;
        mInstance.mOnSell = onSell;
        mInstance.Data = list;
    }

    /// <summary>
    /// Clears every tick after a sale; the sold rows have left the list by then.
    /// </summary>
    public static void Reset()
    {
        if (mInstance != null)
        {
            // Each row here is taken as a DirectCheckValue or a TreasureCheckValue, the same two
            // kinds that OnConfirm reads.
            foreach (object item in (ListCollection)mInstance.mData)
            {
                SetSelected(item, false);
            }
            // Redraws the list at once so the cleared ticks show.
            mInstance.InvalidNow();
        }
    }

    protected override void Start()
    {
        mList = UnityHelper.Get<UIListContent>(transform, "List");
        EventDelegate.Add(UnityHelper.GetButton(transform, "Confirm").onClick, OnConfirm);
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, OnClose);
        base.Start();
    }

    protected override void CommitData()
    {
        mList.ItemRenderer = mRenderer;
        mList.DataProvider = mData as ListCollection;
    }

    private static void SetSelected(object item, bool selected)
    {
        // Any item that is not a DirectCheckValue is cast to TreasureCheckValue.
        if (item is DirectCheckValue)
        {
            ((DirectCheckValue)item).isSelected = selected;
        }
        else
        {
            ((TreasureCheckValue)item).isSelected = selected;
        }
    }

    private void OnConfirm()
    {
        // The list holds the wrapped direct or treasure objects rather than the check rows, so the
        // callback gets the items themselves.
        ArrayList selected = new ArrayList();
        foreach (object item in (ListCollection)mData)
        {
            DirectCheckValue direct = item as DirectCheckValue;
            TreasureCheckValue treasure = item as TreasureCheckValue;
            if (direct != null && direct.isSelected)
            {
                selected.Add(direct.direct);
            }
            else if (treasure != null && treasure.isSelected)
            {
                selected.Add(treasure.treasure);
            }
        }
        // The popup stays up after this call; the ticks remain until Reset is called.
        mOnSell(selected);
    }

    private void OnClose()
    {
        mInstance = null;
        PopupManager.RemovePopup(gameObject);
    }
}
