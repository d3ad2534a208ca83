/*
 * Row renderer for an XmlActivityCoins entry. It copies the entry's damage rate and coin reward
 * strings into two labels that Start finds by child name.
 */
using bbproto;
using UnityEngine;

public class UIDungeonFarmValueItemRenderer : UIItemRenderer
{
	private UILabel hurtValue;
	private UILabel rewardValue;

	protected override void Start(){
		hurtValue = UnityHelper.GetLabel(transform, "HurtLabel");
		rewardValue = UnityHelper.GetLabel(transform, "RewardLabel");
		
		base.Start();

	}

	protected override void CommitData(){
		if(mData != null){
			XmlActivityCoins vo = (XmlActivityCoins) mData;
			hurtValue.text = vo.damage_rate;
			rewardValue.text = vo.rewards_coins ;
		}
	}
}
