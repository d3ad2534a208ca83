/*
 * Shows one player's head. The nickname is always set. When the hero id is found in the hero
 * config, it also sets the icon, a border and color frame chosen by hero quality, and a quality
 * color for the name. With no matching hero, only the name text changes.
 */
using UnityEngine;
public class UIBattleTeamHeadRender : UIItemRenderer
{
    private UISprite mIcon;
    private UISprite mBorder;
    private UISprite mColor;
    private UILabel mName;

    protected override void Start()
    {
        mIcon = UnityHelper.GetSprite(transform, "Icon");
        mBorder = UnityHelper.GetSprite(transform, "Border");
        mColor = UnityHelper.GetSprite(transform, "Color");
        mName = UnityHelper.GetLabel(transform, "Name");
        base.Start();
    }
    protected override void CommitData()
    {
        BattleTeamUserValue val = mData as BattleTeamUserValue;
        if (val != null)
        {
            mName.text = val.nickName;
            XmlHero hero = XmlModel.Get<XmlHero>(val.heroid);
            if (hero != null)
            {
                mIcon.spriteName = hero.head_icon;
                mBorder.spriteName = "hero_frame_" + hero.quality;
                mColor.spriteName = "frame_color_" + hero.quality;
                mName.color = ColorConfig.GetColor(hero.quality);
            }
        }
    }
}
