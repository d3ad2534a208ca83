/*
 * Draws one row of the daily reward list from an XmlFightDayAward: its info text as a green
 * heading, plus up to two reward icons with counts. The award string holds two '|'-separated
 * entries, and GetResourceValue parses each one as bid,id,num.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingBoxItemRenderer : UIItemRenderer
{
	private UILabel winLabel;
	private UISprite reward1;
	private UILabel reward1Label;
	private UISprite reward2;
	private UILabel reward2Label;

	private XmlFightDayAward voData;
	private GameObject atlas;
	
	protected override void Start()
	{
		winLabel = UnityHelper.GetLabel(transform, "WinLabel");
		reward1 = UnityHelper.GetSprite(transform, "WinLabel/Reward1");
		reward1Label = UnityHelper.GetLabel(transform, "WinLabel/Reward1/Label");
		reward2 = UnityHelper.GetSprite(transform, "WinLabel/Reward2");
		reward2Label = UnityHelper.GetLabel(transform, "WinLabel/Reward2/Label");
		base.Start();
	}
	
	/// <summary>
	/// Both entries must be present, since with fewer than two '|' parts the second index throws.
	/// Only entries whose bid is 9 get an icon from the DirectIcon atlas and an "x" count; any
	/// other entry leaves its slot unchanged.
	/// </summary>
	protected override void CommitData()
	{
		voData = mData as XmlFightDayAward;
		winLabel.text = "[00ff18]" + voData.info + "：";
		string[] resourceStr = voData.award.Split('|');
		ResourceValue resourceValue1 = GetResourceValue(resourceStr[0]);
		ResourceValue resourceValue2 = GetResourceValue(resourceStr[1]);
		if (resourceValue1.bid == 9)
		{
			XmlResourceBaseCell resourceBase1 = XmlModel.Get<XmlResourceBaseCell>(resourceValue1.id);
			atlas = AssetManager.LoadAtCommon("DirectIcon");
			reward1.atlas = atlas.GetComponent<UIAtlas>();
			reward1.spriteName = resourceBase1.head_icon;
			reward1Label.text = "[f0ff00]x" + resourceValue1.num;
		}
		if (resourceValue2.bid == 9)
		{
			XmlResourceBaseCell resourceBase2 = XmlModel.Get<XmlResourceBaseCell>(resourceValue2.id);
			atlas = AssetManager.LoadAtCommon("DirectIcon");
			reward2.atlas = atlas.GetComponent<UIAtlas>();
			reward2.spriteName = resourceBase2.head_icon;
			reward2Label.text = "[f0ff00]x" + resourceValue2.num;
		}
	}
	
	/// <summary>
	/// Splits "bid,id,num" into a ResourceValue, so "9,5,3" gives bid 9, id 5 and num 3; missing
	/// fields or non-numeric text throw.
	/// </summary>
	public ResourceValue GetResourceValue(string resourceStr)
	{
		string[] str = resourceStr.Split(',');
		return new ResourceValue(){
			bid = int.Parse(str[0]),
			id = int.Parse(str[1]),
			num = int.Parse(str[2])
		};
	}
}
