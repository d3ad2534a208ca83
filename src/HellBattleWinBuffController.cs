/*
 * Shows the hell battle status after a win: the current stage, total and remaining stars, four
 * fixed attribute labels and a list of temporary buffs bought with stars. Start sets the static
 * texts and places the buff grid below the canvas sprite. CommitData rebuilds both grids from a
 * HellBattleVO, destroying the objects of the previous commit first. Clicking a buff sends its
 * star cost to the model as an add-attribute request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 战斗胜利之后的Buff
/// </summary>
public class HellBattleWinBuffController : UIScriptBehaviour
{
	private UILabel mLblCopy;
	private UILabel mLblSum;
	private UILabel mLblLeft;
	private UILabel mLblDesc;
	
	private UIGrid mGridLbl;
	private List<GameObject> mGameLbl;
	
	private UIGrid mGrid;
	private List<GameObject> mGameObj;
	
	protected override void Start ()
	{
		UISprite sp = UnityHelper.GetSprite(this.transform, "Canvas");
		sp.transform.localPosition = new Vector3(0,-140);
		UILabel lblTittle = UnityHelper.GetLabel (this.transform,"Canvas/LabelTittle");
		lblTittle.text = "[f8e406]Challenge status";
		lblTittle.MakePixelPerfect ();
		this.mLblCopy = UnityHelper.GetLabel (this.transform,"Canvas/LabelCopy");
		this.mLblCopy.text = string.Empty;
		UILabel lblSum = UnityHelper.GetLabel (this.transform,"Canvas/LabelSum");
		lblSum.text = "[f8e406]Obtain";
		lblSum.MakePixelPerfect ();
		this.mLblSum = UnityHelper.GetLabel (this.transform,"Canvas/LabelSum/Sprite/Label");
		this.mLblSum.text = string.Empty;
		UILabel lblLeft = UnityHelper.GetLabel (this.transform,"Canvas/LabelLeft");
		lblLeft.text = "[f8e406]Remaining";
		lblLeft.MakePixelPerfect ();
		this.mLblLeft = UnityHelper.GetLabel (this.transform,"Canvas/LabelLeft/Sprite/Label");
		this.mLblLeft.text = string.Empty;
		
		this.mGridLbl = UnityHelper.Get<UIGrid> (this.transform,"Canvas/Grid");
		this.mGameLbl = new List<GameObject>();
		this.mGameObj = new List<GameObject>();
		
		this.mGrid = UnityHelper.Get<UIGrid> (this.transform,"Grid");
		// The buff grid sits 220 units below the bottom of the canvas sprite: with the sprite at y
		// -140 and a height of 300 the grid lands at -140 - 300 - 220 = -660.
		this.mGrid.transform.localPosition = new Vector3(0,sp.transform.localPosition.y - sp.height - 60-160);
		this.mLblDesc = UnityHelper.GetLabel (this.transform,"Canvas/LabelDesc");
		this.mLblDesc.text = "Cost star，Temporary attribute bonus for deployed heroes.";
		this.mLblDesc.MakePixelPerfect ();
		base.Start ();
	}
	
	protected override void CommitData ()
	{
		var data = (HellBattleVO)this.mData;
		for (int i = 0; i < this.mGameLbl.Count; i++)
		{
			UnityEngine.Object.Destroy (this.mGameLbl[i].gameObject);
		}
		this.mGameLbl.Clear ();
		// Exactly four labels are built, for property types 11, 12, 16 and 17 in that order,
		// whatever the data holds.
		for (int i = 0; i < 4; i++)
		{
			var obj = AssetManager.LoadAtModule("HellBattleLabel","HellBattle") as GameObject;
			var tr = UnityEngine.Object.Instantiate (obj) as GameObject;
			tr.transform.parent = this.mGridLbl.transform;
			tr.transform.localScale = Vector3.one;
			tr.transform.localPosition = Vector3.zero;
			HellBattleLabel bl = tr.GetComponent<HellBattleLabel>();
			HellBattleProperty hbp = new HellBattleProperty();
			if (i == 0)
			{
				hbp.type = 11;
			}
			if (i == 1)
			{
				hbp.type = 12;
			}
			if (i == 2)
			{
				hbp.type = 16;
			}
			if (i == 3)
			{
				hbp.type = 17;
			}
			// The value comes from the property entry with a matching type; if several match the
			// last one wins, and with no match the label gets hbp's default value.
			for (int j = 0; j < data.property.Count; j++)
			{
				if (data.property[j].type == hbp.type)
				{
					hbp.value = data.property[j].value;
				}
			}
			bl.Data = hbp;
			this.mGameLbl.Add (tr);
		}
		
		this.mGridLbl.repositionNow = true;
		
		for (int i = 0; i < this.mGameObj.Count; i++)
		{
			UnityEngine.Object.Destroy (this.mGameObj[i].gameObject);
		}
		this.mGameObj.Clear ();
		// One buff renderer is spawned per tmp_property entry, so an empty list leaves the buff
		// grid empty.
		for (int i = 0; i < data.tmp_property.Count; i++)
		{
			var obj = AssetManager.LoadAtModule("HellBattleWinBuffItemRenderer","HellBattle") as GameObject;
			var tr = UnityEngine.Object.Instantiate (obj) as GameObject;
			tr.transform.parent = this.mGrid.transform;
			tr.transform.localScale = Vector3.one;
			tr.transform.localPosition = Vector3.zero;
			HellBattleWinBuffItemRenderer bl = tr.GetComponent<HellBattleWinBuffItemRenderer>();
			bl.Data = data.tmp_property[i];
			bl.eventHandler = OnClickBuff;
			this.mGameObj.Add (tr);
		}
		this.mGrid.repositionNow = true;
		// floor is shown one higher, so floor 0 reads as No.1Stage.
		this.mLblCopy.text = "[0cedde]No."+(data.floor+1).ToString()+"Stage";
		this.mLblCopy.MakePixelPerfect ();
		this.mLblSum.text = "[f8e406]"+data.total_star.ToString();
		this.mLblSum.MakePixelPerfect ();
		// consume_star fills the Remaining label, next to total_star under Obtain.
		this.mLblLeft.text = "[f8e406]"+data.consume_star.ToString();
		this.mLblLeft.MakePixelPerfect ();
	}
	
	private void OnClickBuff(string type, object data)
	{
		if (type == HellBattleWinBuffItemRenderer.ClickBuff)
		{
			HellBattleWinBuffVO buff = (HellBattleWinBuffVO)data;
			ASObject request = new ASObject ();
			// Only the buff's star cost is sent, as cstar; the buff's type is not part of the
			// request.
			request["cstar"] = buff.star;
			HellBattleModel model = ModelManager.GetModel<HellBattleModel>();
			model.DoAddCurAttRequest (request);
		}
	}
	
}
