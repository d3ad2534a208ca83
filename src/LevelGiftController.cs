using UnityEngine;

/// <summary>
/// A gift list in a popup ("LevelGiftModule"): the rows in the scroll view "Popup/PnlReward",
/// one ASObject each (see LevelGiftItemRenderer), and a close button "Popup/BtnClose".
/// </summary>
public class LevelGiftController : Controller
{
    protected UIPanel mPnlReward;
    protected UIListContent mListContent;
    protected ListCollection mListCollection;

    protected void InitView(Transform root)
    {
        mPnlReward = UnityHelper.Get<UIPanel>(root, "Popup/PnlReward");
        EventDelegate.Add(UnityHelper.GetButton(root, "Popup/BtnClose").onClick, OnClickClose);
    }

    protected virtual void OnClickClose()
    {
        Destroy(gameObject);
    }

    protected virtual void OnClickReward(string type, object data)
    {
    }

    protected virtual void CommitData()
    {
    }

    /// <summary>
    /// Scrolls to the first row to act on.
    /// </summary>
    protected virtual void GetListFlag()
    {
    }

    /// <summary>
    /// Scrolls the list so that row INDEX of LIST is at the top of the view.
    /// </summary>
    protected void SetListPos(ListCollection list, int index)
    {
        Vector3 pos = mListContent.transform.localPosition;
        pos.y = Mathf.Min(index, Mathf.Max(0, list.Count - mListContent.childrenCount)) * mListContent.itemSize;
        mListContent.transform.localPosition = pos;
    }
}
