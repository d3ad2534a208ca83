/*
 * Show instantiates the picker, stores the starting kind, the callback and the asker's type
 * string, and adds it as a popup. Start then wires the list and the four tabs and fills the list.
 * Each tab sets mMajorType and refills the list through ShowGoods, which takes the backup heroes,
 * or the equipment, treasures and dresses whose hpos is 0, from GlobalModel. A tap wraps an
 * EquipValue in a CopyEquipValue, calls back with the type, the kind and a one-element ArrayList,
 * and removes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the goods to recast, one kind at a time (heroes, or equipment, treasures, dresses no hero
/// wears); a tap hands the kind and the goods to the asker and closes the picker.
/// </summary>
public class DragonSelectController : Controller
{
    private int mMajorType;
    private TypeSenderDataHandler mCallback;
    private string mType;
    private UIListContent mList;

    public static void Show(int majorType, TypeSenderDataHandler callback, string type, ArrayList selected)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtModule("DragonSelect", "Dragon")) as GameObject;
        DragonSelectController picker = go.GetComponent<DragonSelectController>();
        // The fields are set before Start runs, so the first ShowGoods already uses the asker's
        // kind.
        picker.mMajorType = majorType;
        picker.mCallback = callback;
        picker.mType = type;
        PopupManager.AddPopup(go, true, true);
    }

    protected override void Start()
    {
        mList = UnityHelper.Get<UIListContent>(transform, "List");
        mList.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
        mList.eventHandler = OnClickItem;
        AddTab("Tabs/Hero", MajorType.HERO);
        AddTab("Tabs/Equip", MajorType.EQUIP);
        AddTab("Tabs/Treasure", MajorType.TREASURE);
        AddTab("Tabs/Fashions", MajorType.FASHIONS);
        EventDelegate.Add(UnityHelper.GetButton(transform, "BtnClose").onClick, Close);
        ShowGoods();
    }

    private void AddTab(string path, MajorType majorType)
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, path).onClick, delegate
        {
            // Switching tabs only changes the kind and refills the list; it does not call back.
            mMajorType = (int)majorType;
            ShowGoods();
        });
    }

    private void ShowGoods()
    {
        GlobalModel model = ModelManager.GetModel<GlobalModel>();
        IList goods = null;
        switch ((MajorType)mMajorType)
        {
            case MajorType.HERO:
                goods = model.GetBackupHeroes();
                break;
            case MajorType.EQUIP:
                goods = new ArrayList();
                foreach (EquipValue equip in model.Equips)
                {
                    // hpos 0 means no hero wears it; CopyEquipValue looks up a wearer only for
                    // hpos above 0.
                    if (equip.hpos == 0)
                    {
                        goods.Add(equip);
                    }
                }
                break;
            case MajorType.TREASURE:
                goods = new ArrayList();
                foreach (TreasureValue treasure in model.Treasures)
                {
                    if (treasure.hpos == 0)
                    {
                        goods.Add(treasure);
                    }
                }
                break;
            case MajorType.FASHIONS:
                goods = new ArrayList();
                foreach (EquipDressValue dress in model.EquipDresses)
                {
                    if (dress.hpos == 0)
                    {
                        goods.Add(dress);
                    }
                }
                break;
        }
        mList.DataProvider = new ListCollection(goods);
    }

    private void OnClickItem(string type, object data)
    {
        // Other event types from the renderers are ignored.
        if (type != UIGoodsItemRenderer.ITEM_CLICK)
        {
            return;
        }
        // Equipment goes to the asker as a CopyEquipValue carrying its wearer and sell fields;
        // DragonMaterial turns it back into an EquipValue for its icon.
        if (data is EquipValue)
        {
            CopyEquipValue equip = new CopyEquipValue();
            equip.copy(data);
            data = equip;
        }
        ArrayList goods = new ArrayList();
        goods.Add(data);
        // The kind goes in as sender, boxed from int, and the goods list as data.
        mCallback(mType, mMajorType, goods);
        // Called after the callback, so the asker handles the choice while the picker is still
        // registered.
        Close();
    }

    private void Close()
    {
        PopupManager.RemovePopup(gameObject);
    }
}
