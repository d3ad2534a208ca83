/// <summary>
/// Shows a hero's frame, colour strip, icon, quality number and quality-coloured name, all from an
/// XmlHero. The Data setter stores the hero and calls InvalidNow so that CommitData redraws.
/// OnClick opens the hero popup in owner view only once data has been set.
/// </summary>
public class UIShopHeroItemRender : UIAutoCommitBehaviour
{
    private UISprite mBorder;
    private UISprite mColor;
    private UISprite mIcon;
    private UILabel mQuality;
    private UILabel mName;

    private XmlHero mData;

    protected override void Start()
    {
        mBorder = UnityHelper.GetSprite(transform, "Border");
        mColor = UnityHelper.GetSprite(transform, "Color");
        mIcon = UnityHelper.GetSprite(transform, "Icon");
        mQuality = UnityHelper.GetLabel(transform, "Quality");
        mName = UnityHelper.GetLabel(transform, "Name");

        base.Start();
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            // The frame and colour sprite names are built from the quality value, so each quality
            // needs matching "hero_frame_" and "frame_color_" sprites.
            mBorder.spriteName = "hero_frame_" + mData.quality;
            mColor.spriteName = "frame_color_" + mData.quality;
            mIcon.spriteName = mData.head_icon;
            mQuality.text = mData.quality.ToString();
            
            mName.text = mData.name;
            mName.color = ColorConfig.GetColor(mData.quality);
        }
    }

    private void OnClick()
    {
        if (mData != null)
        {
            HeroPopup.Show(mData, "Back", null, HeroPopup.Type.Owner);
        }
    }

    /// <summary>
    /// Data is write-only. Assigning it is the only way to feed this renderer.
    /// </summary>
    public XmlHero Data
    {
        set
        {
            mData = (XmlHero)value;
            InvalidNow();
        }
    }
}
