/*
 * Draws a stone's icon: the frame colour, icon and border sprites come from its table row, and an
 * optional Name label shows the coloured name.
 */
using DALDELOR.File.XmlTable;
using UnityEngine;

public class UIStoneIconRender : UIItemRenderer
{
    private UISprite mColor;
    private UISprite mIcon;
    private UISprite mBorder;
    private UILabel mName;

    protected override void Start()
    {
        this.mColor = UnityHelper.GetSprite(this.transform, "Color");
        this.mIcon = UnityHelper.GetSprite(this.transform, "Icon");
        this.mBorder = UnityHelper.GetSprite(this.transform, "Border");
        if (this.transform.Find("Name") != null)
        {
            this.mName = UnityHelper.GetLabel(this.transform, "Name");
        }
        base.Start();
    }

    protected override void CommitData()
    {
        StoneValue value = this.mData as StoneValue;
        if (value != null)
        {
            XmlFushi fushi = XmlModel.Get<XmlFushi>(value.item_id);
            if (fushi == null) return;

            // Sprite names carry the quality, e.g. quality 3 uses 'frame_color_3' and
            // 'item_frame_3'.
            this.mColor.spriteName = "frame_color_" + fushi.quality;
            this.mIcon.spriteName = fushi.head_icon;
            this.mBorder.spriteName = "item_frame_" + fushi.quality;

            // Prefabs with no Name child leave mName null and stop here.
            if (this.mName == null) return;
            this.mName.text = fushi.name;
            this.mName.color = ColorConfig.GetColor(fushi.quality);
        }
    }

    /// <summary>
    /// Raises 'Click' with the stone when NGUI sends the OnClick message to this object.
    /// </summary>
    private void OnClick()
    {
        if (this.eventHandler != null)
        {
            this.eventHandler("Click", this.mData);
        }
    }
}
