/*
 * Offers star buttons 1 to 3 over a list of equipment and, on confirm, ticks every item whose
 * XmlItemArm quality matches a chosen star. The popup closes first and then gets the same list,
 * ticks updated, to the callback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Ticks the equipment of the chosen stars (1-3) in a sell list and hands the list to the callback.
/// </summary>
public class StarToSellWin : UIScriptBehaviour
{
    private EventHandler mOnYes;
    /// <summary>
    /// Filled in Start with one unselected button per star 1 to 3; the star list renderer toggles
    /// their select flags.
    /// </summary>
    private ListCollection mStars = new ListCollection();

    public static void Show(ListCollection list, string title, Transform parent, EventHandler onYes)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("StarToSellWin")) as GameObject;
        PopupManager.AddPopup(go, true, true, parent);
        StarToSellWin win = go.GetComponent<StarToSellWin>();
        win.mOnYes = onYes;
        UnityHelper.GetLabel(go, "Title").text = title;
        win.Data = list;
    }

    protected override void Start()
    {
        for (int star = 1; star <= 3; star++)
        {
            StarBtnValue value = new StarBtnValue();
            value.quality = star;
            mStars.Add(value);
        }
        UIListContent stars = UnityHelper.Get<UIListContent>(transform, "Stars");
        stars.ItemRenderer = AssetManager.LoadAtCommon("StarBtnItemRenderer");
        stars.DataProvider = mStars;
        EventDelegate.Add(UnityHelper.GetButton(transform, "Confirm").onClick, OnConfirm);
        EventDelegate.Add(UnityHelper.GetButton(transform, "Cancel").onClick, delegate { PopupManager.RemovePopup(gameObject); });
        base.Start();
    }

    private void OnConfirm()
    {
        // Every item is taken to be a CopyEquipValue.
        foreach (object item in mData as IList)
        {
            CopyEquipValue equip = item as CopyEquipValue;
            int quality = XmlModel.Get<XmlItemArm>(equip.item_id).quality;
            // Each item is reset first, so a tick made earlier is cleared when its star is not
            // chosen.
            equip.priceValue = false;
            foreach (StarBtnValue star in mStars)
            {
                // Stars 1 and 3 chosen: an item of quality 3 is ticked and one of quality 2 is
                // not.
                equip.priceValue |= star.select && star.quality == quality;
            }
        }
        PopupManager.RemovePopup(gameObject);
        // The list passed back is the one given to Show, with its ticks changed in place.
        mOnYes(mData);
    }
}
