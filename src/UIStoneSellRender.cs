/*
 * One row in the sell list, bound to a StoneCheckValue. It shows the wrapped stone's details, its
 * per-unit sell_num price and a checkbox for isSelected. Ticking the box writes the new state into
 * the shared value and raises 'Change', which StoneSellerController.OnTrigger uses to update its
 * selection.
 */
using DALDELOR.File.XmlTable;
using UnityEngine;

public class UIStoneSellRender : UIItemRenderer
{
    private UILabel mName;
    private UILabel mLevel;
    private UILabel mQuality;
    private UILabel mAttribute1;
    private UILabel mAttribute2;
    private UIStoneIconRender mRender;
    private UILabel mPrice;
    private UIToggle mCheckBox;

    protected override void Start()
    {
        this.mName = UnityHelper.GetLabel(this.transform, "Name");
        this.mLevel = UnityHelper.GetLabel(this.transform, "Level/Label");
        this.mQuality = UnityHelper.GetLabel(this.transform, "Quality/Label");
        this.mAttribute1 = UnityHelper.GetLabel(this.transform, "Attribute/Label1");
        this.mAttribute2 = UnityHelper.GetLabel(this.transform, "Attribute/Label2");
        this.mPrice = UnityHelper.GetLabel(this.transform, "Price");
        this.mRender = UnityHelper.Get<UIStoneIconRender>(this.transform, "Item");
        this.mCheckBox = UnityHelper.Get<UIToggle>(this.transform, "CheckBox");
        EventDelegate.Add(this.mCheckBox.onChange, OnChange);
        base.Start();
    }

    protected override void CommitData()
    {
        StoneCheckValue value = this.mData as StoneCheckValue;
        if (value != null)
        {
            XmlFushi fushi = XmlModel.Get<XmlFushi>(value.stone.item_id);
            if (fushi == null) return;

            this.mRender.Data = value.stone;
            this.mName.text = fushi.name;
            this.mName.color = ColorConfig.GetColor(fushi.quality);
            this.mLevel.text = "+" + value.stone.level;
            this.mQuality.text = fushi.quality.ToString();
            // Shows the price of one unit; the controller multiplies by the stone's num for the
            // total.
            this.mPrice.text = fushi.sell_num.ToString();
            // If this assignment fires onChange, OnChange writes the same value back and raises
            // Change again, and the controller's IndexOf checks leave its selection unchanged.
            this.mCheckBox.value = value.isSelected;

            this.mAttribute1.text = string.Empty;
            this.mAttribute2.text = string.Empty;
            for (int i = 0; i < value.stone.wash_add.Length; i++)
            {
                XmlNumericBaseCell numeric = XmlModel.Get<XmlNumericBaseCell>(value.stone.wash_add[i].type);
                if (numeric == null) continue;

                // The first three positions go to Label1 and later ones to Label2; both were
                // cleared above so repeated commits don't pile up lines.
                UILabel label = i < 3 ? this.mAttribute1 : this.mAttribute2;
                if (label.text != string.Empty) label.text += "\n";
                float number = value.stone.wash_add[i].value / value.stone.wash_add[i].cu;
                label.text += numeric.display + ": +" + number;
                if (numeric.num_type == 2) label.text += "%";
            }
        }
    }

    private void OnChange()
    {
        // A null mData skips the write but still raises Change, and any other type throws at the
        // cast.
        StoneCheckValue value = (StoneCheckValue)this.mData;
        if (value != null)
        {
            value.isSelected = this.mCheckBox.value;
        }

        if (this.eventHandler != null)
        {
            this.eventHandler("Change", this.mData);
        }
    }
}
