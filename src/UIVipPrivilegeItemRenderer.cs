/*
 * Renders a VIP privilege row. The level is drawn with digit sprites centred inside the Vip
 * widget, followed by the privilege text. The background and then the row itself are resized
 * through UIAutoSize, after which base.CommitData runs.
 */
using UnityEngine;

public class UIVipPrivilegeItemRenderer : UIAdaptiveItemRenderer
{
	private UISprite mVipIcon;
	
	private UIWidget mVip;
	
	private UISprite mVipNum1;
	private UISprite mVipNum2;
	
	private UILabel mInfoLabel;
	
	private UISprite mBackground;
	
	protected override void Start()
	{
		mInfoLabel = UnityHelper.GetLabel(transform, "From/InfoLabel");
		
		mVip = UnityHelper.Get<UIWidget>(transform, "From/Vip");
		mVipIcon = UnityHelper.GetSprite(transform, "From/Vip/VipIcon");
		mVipNum1 = UnityHelper.GetSprite(transform, "From/Vip/VipNum1");
		mVipNum2 = UnityHelper.GetSprite(transform, "From/Vip/VipNum2");

		mBackground = UnityHelper.GetSprite(transform, "Background");

		base.Start();
	}
	
	protected override void CommitData()
	{
		if (mData != null)
		{
			VipPrivilegeValue mVipValue = mData as VipPrivilegeValue;
			
			// One digit clears the second sprite.
			if (mVipValue.vip_level < 10)
			{
			    mVipNum1.spriteName = "b_vip_" + mVipValue.vip_level;
				mVipNum2.spriteName = string.Empty;
				
				// Centring uses integer widths, so the halving truncates. With a width of 200, an
				// icon of 60 and a digit of 30, x = 110/2 = 55.
				float x = (mVip.width - (mVipIcon.width + mVipNum1.width)) / 2;
				mVipIcon.transform.localPosition = new Vector3(x, 0, 0);
				mVipNum1.transform.localPosition = new Vector3(x + mVipIcon.width, 0, 0);
			}
			else
			{
			    // Level 12 uses b_vip_1 and b_vip_2. A level of 100 or more would ask for a first
			    // sprite "b_vip_10".
			    mVipNum1.spriteName = "b_vip_" + (mVipValue.vip_level / 10);
				mVipNum2.spriteName = "b_vip_" + (mVipValue.vip_level % 10);
				
				float x = (mVip.width - (mVipIcon.width + mVipNum1.width + mVipNum2.width)) / 2;
				mVipIcon.transform.localPosition = new Vector3(x, 0, 0);
				mVipNum1.transform.localPosition = new Vector3(x + mVipIcon.width, 0, 0);
				mVipNum2.transform.localPosition = new Vector3(x + mVipIcon.width + mVipNum1.width, 0, 0);
			}
			mInfoLabel.text = mVipValue.vip_info;
			// Resizing comes after the info text is set, so both sizes reflect the new text.
			mBackground.GetComponent<UIAutoSize>().Resize();
			
			gameObject.GetComponent<UIAutoSize>().Resize();
			
			base.CommitData();
		}
	}
}
