/*
 * Popup that lists every tower special reward through a UIListContent using the
 * SpecialRewardItemRenderer prefab, and reports closing through eventHandler.
 */
using UnityEngine;

public class TowerAllSpecialReward : MonoBehaviour
{

    public UIButton close;
    public UIPanel scrollView;
    /// <summary>
    /// Invoked without a null check when Close is pressed, so the opener must assign it.
    /// </summary>
    public VoidEventHandler eventHandler;
    public UIListContent listContent;
    private ListCollection mData;

    void Awake()
    {

    }

    void Start()
    {
        listContent.ItemRenderer = AssetManager.LoadAtModule("SpecialRewardItemRenderer", "LockDemonTower");
        listContent.eventHandler = OnTriggerEvent;
        EventDelegate.Add(close.onClick, OnClose);
    }

    public void CommitData()
    {
        if (mData != null)
        {
            listContent.DataProvider = mData;
        }
    }

    void OnClose()
    {
        eventHandler();
    }

    private void OnTriggerEvent(string type, object data)
    {

    }

    public ListCollection Data
    {
        get { return mData; }
        // Assigning Data pushes it to listContent immediately, so listContent has to be wired
        // before Data is set. Null data is stored but not pushed.
        set
        {
            mData = value;
            CommitData();
        }
    }
}
