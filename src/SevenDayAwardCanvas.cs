/*
 * Builds a popup that shows one clickable item per hero listed in field id6 of the XmlSeven record
 * with key 7, and hides the popup when either button is pressed. Start wires the buttons, sets the
 * description text, fills the grid and then calls the base Start. Clicking an item opens its
 * detail view.
 */
using UnityEngine;

public class SevenDayAwardCanvas : UIScriptBehaviour
{
    private UIButton mBtnClose;
    private UIButton mBtnOK;
    private UILabel mLblDesc;
    private UIGrid mGrid;

    protected override void Start()
    {
        mBtnClose = UnityHelper.GetButton(this.transform, "Popup/BtnClose");
        EventDelegate.Add(mBtnClose.onClick, OnClickClose);

        mBtnOK = UnityHelper.GetButton(this.transform, "Popup/BtnOK");
        // The OK button shares the close handler, so both buttons just hide the popup.
        EventDelegate.Add(mBtnOK.onClick, OnClickClose);

        mLblDesc = UnityHelper.GetLabel(this.transform, "Popup/Canvas/Label");
        mLblDesc.text = "No.7 days to choose one of the following heroes.";
        mLblDesc.MakePixelPerfect();

        mGrid = UnityHelper.Get<UIGrid>(this.transform, "Popup/Canvas/Grid");

        XmlSeven xmlSeven = XmlModel.Get<XmlSeven>(7);
        // Entries are separated by '|', and each entry's fields by ','.
        string[] heros = xmlSeven.id6.Split('|');
        for (int i = 0; i < heros.Length; i++)
        {
            GameObject go = AssetManager.LoadAtControls("GoodsItemRenderer");
            GameObject item = Instantiate(go) as GameObject;
            item.transform.parent = mGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            UIGoodsItemRenderer bagItem = item.GetComponent<UIGoodsItemRenderer>();
            ResourceValue v = new ResourceValue();
            // Takes the second field as the hero id, so "x,12" gives 12; an entry without a comma
            // throws.
            v.id = int.Parse(heros[i].Split(',')[1]);
            v.ctype = "hero";
            bagItem.Data = v.ToValue();
            bagItem.eventHandler = OnClickItem;
        }

        // Asks the grid to lay out the items once they have all been added.
        mGrid.repositionNow = true;
        base.Start();
    }

    private void OnClickItem(string type, object data)
    {
        if (type == UIGoodsItemRenderer.ITEM_CLICK)
        {
            if (data == null) return;

            UIGoodsItemRenderer.ShowItem(data);
        }
    }

    private void OnClickClose()
    {
        // Only deactivates the popup, so reopening it does not run Start again or rebuild the
        // items.
        gameObject.SetActive(false);
    }
}
