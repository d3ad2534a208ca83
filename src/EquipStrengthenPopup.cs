/*
 * Opens a strengthen popup for an EquipValue. Start wires its buttons to EquipModel's requests and
 * listens for both strengthen replies. Each reply updates GlobalModel's copy, redraws the name and
 * level, and passes the new piece to the caller's callback. Show sets the callback and Data right
 * after adding the popup, before Start runs.
 */
using UnityEngine;

/// <summary>
/// Strengthens a piece of equipment (Data): once (3,2) or as far as the silver goes (3,20); each
/// reply's "itemvo" is kept in GlobalModel, shown and handed to the callback.
/// </summary>
public class EquipStrengthenPopup : UIScriptBehaviour
{
    private EquipModel mModel;
    private EventHandler mCallback;

    public static void Show(object equip, Transform parent, EventHandler callback)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("EquipStrengthenPopup")) as GameObject;
        EquipStrengthenPopup popup = go.GetComponent<EquipStrengthenPopup>();
        PopupManager.AddPopup(go, true, true, parent);
        popup.mCallback = callback;
        popup.Data = equip;
    }

    protected override void Start()
    {
        mModel = ModelManager.GetModel<EquipModel>();
        mModel.AddObserver("Up_item_level", OnStrengthened);
        mModel.AddObserver("Auto_up_item_level", OnStrengthened);
        // mData is read at click time, so after a reply the buttons act on the piece just
        // returned.
        EventDelegate.Add(UnityHelper.GetButton(transform, "Strengthen").onClick, delegate { mModel.DoUpItemLevel((mData as EquipValue).etid); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "AutoStrengthen").onClick, delegate { mModel.DoAutoUpItemLevel((mData as EquipValue).etid); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, delegate { PopupManager.RemovePopup(gameObject); });
        base.Start();
    }

    /// <summary>
    /// Both observers are removed here because Start added them.
    /// </summary>
    private void OnDestroy()
    {
        mModel.RemoveObserver("Up_item_level", OnStrengthened);
        mModel.RemoveObserver("Auto_up_item_level", OnStrengthened);
    }

    protected override void CommitData()
    {
        EquipValue equip = mData as EquipValue;
        UnityHelper.GetLabel(transform, "Name").text = XmlModel.Get<XmlItemArm>(equip.item_id).name;
        UnityHelper.GetLabel(transform, "Level").text = "Lv." + equip.level;
    }

    private void OnStrengthened(object data)
    {
        // The reply's piece goes through GlobalModel.UpdateEquip, and the result becomes Data, so
        // the labels show the new level.
        EquipValue equip = ModelManager.GetModel<GlobalModel>().UpdateEquip(ObjectHelper.Get<EquipValue>((data as ASObject)["itemvo"]));
        Data = equip;
        if (mCallback != null)
        {
            mCallback(equip);
        }
    }
}
