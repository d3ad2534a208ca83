/*
 * Shows a fixed notice about not receiving default attribute bonuses; pressing its button hides
 * the notice and asks the hell battle model to choose yesterday's attributes with type_id 5.
 */
using UnityEngine;

public class HellBattleStartController : UIScriptBehaviour
{
	private UILabel mLbl;
	private UIButton mBtn;
	protected override void Start()
	{
		this.mLbl = UnityHelper.GetLabel (this.transform,"Canvas/Label");
		this.mLbl.text = "You were successfully listed in the ranking of yesterday’s Inferno Challenge\nTop20Name，so you will not have default attributes bonus.";
		this.mLbl.MakePixelPerfect();
		this.mBtn = UnityHelper.GetButton (this.transform,"Canvas/Btn");
		EventDelegate.Add (this.mBtn.onClick,OnClickBtn);
		base.Start ();
	}
	
	private void OnClickBtn()
	{
		// The notice is hidden before sending, whatever the outcome of the request.
		this.gameObject.SetActive(false);
		HellBattleModel model = ModelManager.GetModel<HellBattleModel>();
		ASObject request = new ASObject ();
		request["type_id"] = 5;
		model.DoChooseYesterdayAttRequest (request);
	}
}
