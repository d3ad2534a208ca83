/*
 * Fills the hell battle reward panel from a BattleHellRewardValue: the title, the description read
 * from XmlHellArmy for the model's current HellId, and the star total. Each data commit destroys
 * the goods items spawned earlier, then adds one item for the model's Silver amount followed by
 * every reward of every section, all parented to one grid and repositioned together. Clicking any
 * item opens its detail view, and the return button only hides the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 地狱结算奖勋
/// </summary>
public class HellBattleRewardController : UIScriptBehaviour
{
	private UILabel mLblTittle;
	private UILabel mLblDesc;
	private UILabel mLblStar;
	private UIPanel mPnlReward;
	private UIGrid mListContent;
	private List<GameObject> mListCollection;
	private UIButton mBtnReturn;
	
	protected override void Start ()
	{
		this.mLblTittle = UnityHelper.GetLabel (this.transform,"Canvas/Tittle/LabelTittle");
		this.mLblTittle.text = string.Empty;
		this.mLblDesc = UnityHelper.GetLabel (this.transform,"Canvas/LabelDesc");
		this.mLblDesc.text = string.Empty;
		this.mPnlReward = UnityHelper.Get<UIPanel> (this.transform,"Canvas/ScrollView");
		this.mListContent = mPnlReward.GetComponentInChildren<UIGrid> ();
		this.mListContent.cellWidth = 100;
		this.mBtnReturn = UnityHelper.GetButton (this.transform,"Canvas/BtnReturn");
		EventDelegate.Add(this.mBtnReturn.onClick,OnClickReturn);
		// Star/Label lives under the description label, so mLblDesc must be looked up before this
		// line.
		this.mLblStar = UnityHelper.GetLabel (this.mLblDesc.transform,"Star/Label");
		this.mListCollection = new List<GameObject>();
		UILabel lbl = UnityHelper.GetLabel (this.transform,"Canvas/Label");
		lbl.text = "[f4fd01]The more stars gained\nthe better the rewards will be.";
		lbl.MakePixelPerfect ();
		base.Start ();
	}
	
	private void OnClickReturn()
	{
		this.gameObject.SetActive(false);
	}
	
	protected override void CommitData ()
	{
		// Nothing is rebuilt when no data is set; the panel keeps whatever it showed before.
		if (this.mData != null)
		{
			HellBattleModel model = ModelManager.GetModel<HellBattleModel>();
			BattleHellRewardValue data = (BattleHellRewardValue)this.mData;
			
			this.mLblTittle.text = "Reward";
			this.mLblTittle.MakePixelPerfect ();
			this.mLblDesc.text = XmlModel.Get<XmlHellArmy>(model.HellId).reward_info;
			this.mLblDesc.MakePixelPerfect ();
			this.mLblStar.text = "[ffff00]"+data.section_star.ToString();
			this.mLblStar.MakePixelPerfect ();
			
			// Earlier items are destroyed and forgotten first, so repeated commits do not stack
			// duplicates in the grid.
			for (int i = 0; i < this.mListCollection.Count; i++)
			{
				UnityEngine.Object.Destroy(this.mListCollection[i].gameObject);
			}
			
			this.mListCollection.Clear();
			//金币
			GameObject obj = AssetManager.LoadAtControls("GoodsItemRenderer");
			var tr = UnityEngine.Object.Instantiate(obj) as GameObject;
			tr.transform.parent = this.mListContent.transform;
			tr.transform.localScale = Vector3.one;
			tr.transform.localPosition = Vector3.zero;
			ResourceValue val = new ResourceValue();
			// The fixed bid 9 and id 99901, with ctype resource, describe this first entry; its
			// count comes from the model, not from the reward data.
			val.bid = 9;
			val.id = 99901;
			val.num = model.Silver;
			val.ctype = "resource";
			UIGoodsItemRenderer item = tr.GetComponent<UIGoodsItemRenderer>();
			// The collider is 110 wide while the grid cell width is 100, so neighbouring click
			// areas overlap horizontally by 10.
			tr.GetComponent<BoxCollider>().size = new Vector2(110,110);
			item.Data = val.ToValue();
			item.eventHandler = OnClickItem;
			this.mListCollection.Add(tr);
			
			// Rewards are flattened section by section: two sections holding 3 and 2 rewards give
			// 5 items after the silver one, 6 in all.
			for (int i = 0; i < data.reward.Length; i++)
			{
				BattleHellRewardInfoValue reward = data.reward[i];
				for (int j = 0; j < reward.reward.Length; j++)
				{
					var renderInstantiate = UnityEngine.Object.Instantiate(obj) as GameObject;
					renderInstantiate.transform.parent = this.mListContent.transform;
					renderInstantiate.transform.localScale = Vector3.one;
					renderInstantiate.transform.localPosition = Vector3.zero;
					UIGoodsItemRenderer itemRenderer = renderInstantiate.GetComponent<UIGoodsItemRenderer>();
					renderInstantiate.GetComponent<BoxCollider>().size = new Vector2(110,110);
					itemRenderer.Data = reward.reward[j].ToValue();
					itemRenderer.eventHandler = OnClickItem;
					this.mListCollection.Add(renderInstantiate);
				}
			}
			this.mListContent.repositionNow = true;
			
		}
	}
	
	private void OnClickItem(string type, object data)
	{
		if (type == UIGoodsItemRenderer.ITEM_CLICK && data != null)
		{
			UIGoodsItemRenderer.ShowItem(data);
		}
	}
}
