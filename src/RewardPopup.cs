/*
 * Opens a popup with a list of rewards. Show adds the popup to the screen first, then sets the
 * title, the close handler and Data. The title setter calls InvalidNow, and CommitData writes the
 * title and the list into the label and list that Start looks up. Subclasses extend CommitData
 * with their own labels.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a list of rewards (Data: an IList of goods values) in "List", one "GoodsItemRenderer"
/// (Controls) each, under the title "Title". "Popup/Confirm" closes it and calls CloseHandler.
/// </summary>
public class RewardPopup : UIScriptBehaviour
{
    private UILabel mTitle;
    private UIListContent mList;
    /// <summary>
    /// Starts empty, so a popup shown without a title shows a blank one.
    /// </summary>
    private string mTitleString = "";
    private EventHandler mCloseHandler;

    public static void Show(IList list, EventHandler onClose = null, string title = "")
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("RewardPopup")) as GameObject;
        RewardPopup popup = go.GetComponent<RewardPopup>();
        popup.Open();
        popup.TitleString = title;
        popup.CloseHandler = onClose;
        popup.Data = list;
    }

    public string TitleString
    {
        set
        {
            mTitleString = value;
            InvalidNow();
        }
    }

    public EventHandler CloseHandler
    {
        set { mCloseHandler = value; }
    }

    public void Open()
    {
        PopupManager.AddPopup(gameObject, true, true);
    }

    protected override void Start()
    {
        mTitle = UnityHelper.GetLabel(transform, "Title");
        mList = UnityHelper.Get<UIListContent>(transform, "List");
        mList.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
        EventDelegate.Add(UnityHelper.GetButton(transform, "Popup/Confirm").onClick, OnClose);
        base.Start();
    }

    protected override void CommitData()
    {
        mTitle.text = mTitleString;
        IList list = mData as IList;
        // Data that is null or not an IList empties the list rather than failing.
        mList.DataProvider = list != null ? new ListCollection(list) : null;
    }

    private void OnClose()
    {
        PopupManager.RemovePopup(gameObject);
        // The handler gets this popup as its argument, after the removal has been requested.
        if (mCloseHandler != null)
        {
            mCloseHandler(this);
        }
    }
}
