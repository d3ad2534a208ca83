using System.Collections;
using UnityEngine;

/// <summary>
/// Strengthens a treasure by consuming the ticked ones among those no hero wears; "Confirm" hands
/// the callback the treasure and the ticked ones.
/// </summary>
public class TreasureStrengthenPopup : UIScriptBehaviour
{
    private static TreasureStrengthenPopup mInstance;

    private UIListContent mList;
    private SenderDataEventHandler mCallback;

    public static void Show(TreasureValue treasure, SenderDataEventHandler callback, object parent)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("TreasureStrengthenPopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        mInstance = go.GetComponent<TreasureStrengthenPopup>();
        mInstance.mCallback = callback;
        mInstance.Data = treasure;
    }

    /// <summary>
    /// The strengthen effect; its art is not part of the project, so it ends at once.
    /// </summary>
    public static void ShowEffect(VoidEventHandler onFinished)
    {
        onFinished();
    }

    /// <summary>
    /// Shows the strengthened treasure and the treasures left to consume, none ticked.
    /// </summary>
    public static void Reset(TreasureValue treasure)
    {
        if (mInstance != null)
        {
            mInstance.Data = treasure;
        }
    }

    protected override void Start()
    {
        mList = UnityHelper.Get<UIListContent>(transform, "List");
        mList.ItemRenderer = AssetManager.LoadAtModule("BagTreasureSellRenderer", "Bag");
        EventDelegate.Add(UnityHelper.GetButton(transform, "Confirm").onClick, OnConfirm);
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, OnClose);
        // Treasures consumed elsewhere leave the list.
        ModelManager.GetModel<GlobalModel>().AddObserver("UpdateTreasure", OnUpdateTreasure);
        base.Start();
    }

    protected override void CommitData()
    {
        TreasureValue treasure = (TreasureValue)mData;
        XmlItemTreasure def = XmlModel.Get<XmlItemTreasure>(treasure.item_id);
        UnityHelper.GetLabel(transform, "Name").text = def.name;
        UnityHelper.GetLabel(transform, "Level").text = "+" + treasure.level;

        ListCollection list = new ListCollection();
        foreach (TreasureValue value in ModelManager.GetModel<GlobalModel>().Treasures)
        {
            if (value.etid != treasure.etid && value.hpos == 0)
            {
                TreasureCheckValue check = new TreasureCheckValue();
                check.treasure = value;
                list.Add(check);
            }
        }
        mList.DataProvider = list;
    }

    private void OnConfirm()
    {
        ArrayList targets = new ArrayList();
        foreach (TreasureCheckValue check in mList.DataProvider)
        {
            if (check.isSelected)
            {
                targets.Add(check.treasure);
            }
        }
        if (targets.Count == 0)
        {
            LabelAlert.Show("Please choose the treasures to consume.");
            return;
        }
        mCallback(mData, targets);
    }

    private void OnUpdateTreasure(object data)
    {
        InvalidNow();
    }

    private void OnClose()
    {
        ModelManager.GetModel<GlobalModel>().RemoveObserver("UpdateTreasure", OnUpdateTreasure);
        mInstance = null;
        PopupManager.RemovePopup(gameObject);
    }
}
