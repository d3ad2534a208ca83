/*
 * Fills a head icon for one side of an ExploreReportValue. The public type field picks the
 * attacker or defender hero id and name, and the hero's quality chooses the frame sprite, colour
 * sprite and name colour.
 */
using UnityEngine;

public class UIExploreHeadRender : UIItemRenderer 
{
	public enum Type
	{
		Attacker,
		Defender,
	}
	
	public Type type;
	
	private UISprite mIcon;
	private UISprite mBorder;
	private UISprite mColor;
	private UILabel mName;
	
	protected override void Start ()
	{
		mIcon = UnityHelper.GetSprite(transform, "Icon");
		mBorder = UnityHelper.GetSprite(transform, "Border");
		mColor = UnityHelper.GetSprite(transform, "Color");
		mName = UnityHelper.GetLabel(transform, "Name");
		
		base.Start();
	}
	
	protected override void CommitData ()
	{
		ExploreReportValue value = mData as ExploreReportValue;
		
		if(value != null)
		{
			XmlHero hero = null;
			
			if(type == Type.Attacker)
			{
				hero = XmlModel.Get<XmlHero>(value.ak_hero_id);
				mName.text = value.ak_name;
			}
			else
			{
				hero = XmlModel.Get<XmlHero>(value.df_hero_id);
				mName.text = value.df_name;
			}
			
			// If the hero lookup fails, the name still changes but the sprites keep their previous
			// names.
			if(hero != null)
			{
				mIcon.spriteName = hero.head_icon;
				mBorder.spriteName = "hero_frame_" + hero.quality;
				mColor.spriteName = "frame_color_" + hero.quality;
				mName.color = ColorConfig.GetColor(hero.quality);
			}
		}
	}
}
