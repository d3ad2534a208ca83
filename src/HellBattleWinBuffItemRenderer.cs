/*
 * Renders one purchasable temporary buff: its attribute name from XmlNumericBaseCell, the bonus
 * percentage and its star cost. The buy button reports the onClickBuff event with the buff data to
 * the owner's handler, and it is enabled only while the buff's cc is non-zero.
 */
using UnityEngine;

public class HellBattleWinBuffItemRenderer : UIItemRenderer
{
	private UILabel mLbl;
	private UIButton mBtn;
	private UILabel mStar;
	public static string ClickBuff = "onClickBuff";
	protected override void Start()
	{
		this.mLbl = UnityHelper.GetLabel (this.transform,"Label");
		this.mLbl.text = string.Empty;
		this.mBtn = UnityHelper.GetButton (this.transform,"Btn");
		EventDelegate.Add (this.mBtn.onClick,OnClickBtn);
		this.mStar = UnityHelper.GetLabel (this.transform,"LabelStar/Sprite/Label");
		this.mStar.text = string.Empty;
		base.Start ();
	}
	
	private void OnClickBtn()
	{
		// With no handler attached the click is ignored.
		if (this.eventHandler != null)
		{
			this.eventHandler (ClickBuff,this.mData);
		}
	}
	
	protected override void CommitData ()
	{
		if (this.mData != null)
		{
			HellBattleWinBuffVO value = (HellBattleWinBuffVO)this.mData;
			XmlNumericBaseCell numeric = XmlModel.Get<XmlNumericBaseCell>(value.type);
			this.mLbl.text = "[f8e406]"+numeric.display_st+"\n[01fd30]+"+value.value+"%";
			this.mLbl.MakePixelPerfect ();
			this.mStar.text = value.star.ToString();
			this.mStar.MakePixelPerfect ();
			if (value.cc == 0)
			{
				this.mBtn.isEnabled = false;
			}
			else
			{
				this.mBtn.isEnabled = true;
			}
		}
	}
}
