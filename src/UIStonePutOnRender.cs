/*
 * One row in the put-on stone list. It shows the stone's icon, coloured name, level, quality and
 * up to two columns of attribute lines. Its Insert button raises 'PutOnStone' with the stone and,
 * unlike the insert row, is always shown.
 */
using DALDELOR.File.XmlTable;
using UnityEngine;

public class UIStonePutOnRender : UIItemRenderer
{
    private UILabel mName;
    private UILabel mLevel;
    private UILabel mQuality;
    private UILabel mAttribute1;
    private UILabel mAttribute2;
    private UIStoneIconRender mRender;
    private UIButton mInsert;

    protected override void Start()
    {
        this.mName = UnityHelper.GetLabel(this.transform, "Name");
        this.mLevel = UnityHelper.GetLabel(this.transform, "Level/Label");
        this.mQuality = UnityHelper.GetLabel(this.transform, "Quality/Label");
        this.mAttribute1 = UnityHelper.GetLabel(this.transform, "Attribute/Label1");
        this.mAttribute2 = UnityHelper.GetLabel(this.transform, "Attribute/Label2");
        this.mRender = UnityHelper.Get<UIStoneIconRender>(this.transform, "Item");
        this.mInsert = UnityHelper.GetButton(this.transform, "Insert");
        EventDelegate.Add(this.mInsert.onClick, OnClickInsert);
        base.Start();
    }

    protected override void CommitData()
    {
        StoneValue value = this.mData as StoneValue;
        if (value != null)
        {
            XmlFushi fushi = XmlModel.Get<XmlFushi>(value.item_id);
            if (fushi == null) return;

            this.mRender.Data = value;
            this.mName.text = fushi.name;
            this.mName.color = ColorConfig.GetColor(fushi.quality);
            this.mLevel.text = "+" + value.level;
            this.mQuality.text = fushi.quality.ToString();

            // Cleared before the loop because each entry is appended with +=.
            this.mAttribute1.text = string.Empty;
            this.mAttribute2.text = string.Empty;
            for (int i = 0; i < value.wash_add.Length; i++)
            {
                XmlNumericBaseCell numeric = XmlModel.Get<XmlNumericBaseCell>(value.wash_add[i].type);
                if (numeric == null) continue;

                // The first three entries by position, skipped ones included, fill Label1, and
                // later ones fill Label2.
                UILabel label = i < 3 ? this.mAttribute1 : this.mAttribute2;
                if (label.text != string.Empty) label.text += "\n";
                // Each number shown is value divided by cu, with '%' added when num_type is 2,
                // e.g. value 50 and cu 10 show '+5'.
                float number = value.wash_add[i].value / value.wash_add[i].cu;
                label.text += numeric.display + ": +" + number;
                if (numeric.num_type == 2) label.text += "%";
            }
        }
    }

    private void OnClickInsert()
    {
        if (this.eventHandler != null)
        {
            this.eventHandler("PutOnStone", this.mData);
        }
    }
}
