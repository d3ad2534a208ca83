/*
 * Shows one refine popup at a time through the static mInstance. Show creates it and stores the
 * callback, Reset refreshes the open popup with a new treasure state, and Close clears mInstance
 * so later Reset calls do nothing. The labels come from the treasure's XmlItemTreasure row, its
 * refine value and TreasureHelper's attributes.
 */
using UnityEngine;

/// <summary>
/// Refines (purifies) a treasure (Data: TreasureValue): "Name", "Refine" (its purify level),
/// "Attribute". "Confirm" hands the callback the treasure; "Close" closes it.
/// </summary>
public class TreasureRefinePopup : UIScriptBehaviour
{
    /// <summary>
    /// Only the latest Show is kept; an earlier popup still open is no longer reached by Reset.
    /// </summary>
    private static TreasureRefinePopup mInstance;

    private EventHandler mCallback;

    public static void Show(TreasureValue treasure, EventHandler callback, object parent)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("TreasureRefinePopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        mInstance = go.GetComponent<TreasureRefinePopup>();
        mInstance.mCallback = callback;
        mInstance.Data = treasure;
    }

    public static void Reset(TreasureValue treasure)
    {
        if (mInstance != null)
        {
            mInstance.Data = treasure;
        }
    }

    protected override void Start()
    {
        // Confirm leaves the popup open and passes the current treasure; the result can then be
        // shown through Reset.
        EventDelegate.Add(UnityHelper.GetButton(transform, "Confirm").onClick, delegate { mCallback(mData); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, OnClose);
        base.Start();
    }

    protected override void CommitData()
    {
        TreasureValue treasure = (TreasureValue)mData;
        UnityHelper.GetLabel(transform, "Name").text = XmlModel.Get<XmlItemTreasure>(treasure.item_id).name;
        UnityHelper.GetLabel(transform, "Refine").text = "Purify level +" + treasure.refine;
        UnityHelper.GetLabel(transform, "Attribute").text = TreasureHelper.GetAttributeString(treasure);
    }

    private void OnClose()
    {
        mInstance = null;
        PopupManager.RemovePopup(gameObject);
    }
}
