/*
 * Shows one mail entry from the model's mail list, with its title in the date label and its
 * message below.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingDescItemRenderer : UIItemRenderer {
	private UILabel date;
	private UILabel desc;
	
	protected override void Start() {
		date = UnityHelper.Get<UILabel>(transform, "Background/Date");
		desc = UnityHelper.Get<UILabel>(transform, "Background/DescLabel/Label");
		
		base.Start();
	}
	
	protected override void CommitData() {
		FightingMailInfoVO mailInfo = mData as FightingMailInfoVO;
		
		date.text = mailInfo.title;
		desc.text = mailInfo.message;
	}
}
