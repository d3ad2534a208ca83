/*
 * Shows the recast rules panel. Start wires the close button and fills the description label with
 * a fixed numbered list of rules. Closing only deactivates the panel, so the recast screen can
 * show it again by reactivating it.
 */
using UnityEngine;

public class DragonRecastExplainController : Controller
{
	private UIButton mBtnClose;
	private UILabel mLblDesc;

	protected override void Start()
	{
		// base.Start runs before the lookups here, while the other controllers on this screen call
		// it last.
		base.Start();
		mBtnClose						= UnityHelper.Get<UIButton>(transform, "BtnClose");
		EventDelegate.Add(mBtnClose.onClick, OnClickClose);

		mLblDesc						= UnityHelper.GetLabel(transform, "Desc/LabelDesc");
		// The rows are joined with \n line breaks into one label text. MakePixelPerfect runs after
		// the text is set, so the label sizes to that text.
		mLblDesc.text					= "1.Click“+”Enter the recast item selection page，Each time you can only select1 heroes、Equipment or recast。\n" +
			"2.Only purple and orange quality hero can be recasted.，Hero’s boost level must reach above Lv.2。Silver and Exp used for boosting will be returned after recast.、items used for evolution（Silver used for evolution will not be returned.），Hero recover to Boost Lv.1v.，Evolution level is0Stage。\n"+
			"3.You can only recast ≧ Lv.1 purple and orange quality equipment，All boost consumption will be returned after recast.，Refiner Stones used for refining will be returned.（Silver used for Refine will not be returned.），Equipment return to Boost Lv.1and no refining additional attributes.。\n"+
			"4.Only purple and orange quality treasure can be recasted.，All boost consumption will be returned after recast.，Treasure and silver used during treasure purity will be returned.，Treasure Boost level returns to0and return purity level as well as additional attributes.。\n"+
			"4.Only purple and orange quality treasure can be recasted.，All boost consumption will be returned after recast.，Treasure and silver used during treasure purity will be returned.，Treasure Boost level returns to0and return purity level as well as additional attributes.。\n"+
			"5.Each recast needs to cost a certain number of Ingots.。\n"+
			"6.Recasting Fashions can return all boost consumption，and the Fashion boost level will return to Lv.1v.。";
		mLblDesc.MakePixelPerfect();

	}

	private void OnClickClose()
	{
		AudioManager.PlayButtonSound();
		// Only hides the panel; the recast screen's explain button activates the same object
		// again.
		gameObject.SetActive(false);
	}
}
