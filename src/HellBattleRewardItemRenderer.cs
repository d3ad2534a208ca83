/*
 * Item renderer for one reward tier: it shows the tier's star requirement and a scrollable row of
 * goods items, one per reward. Each commit resets the scroll view, destroys the items from the
 * previous commit and rebuilds them from the new BattleHellRewardInfoValue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HellBattleRewardItemRenderer : UIItemRenderer
{
	private UILabel mLblStar;
	private UIGrid mItemGrid;
	private UIScrollView mScrollView;
	private UIDragScrollView mDrag;
	private List<GameObject> mGame;
	protected override void Start()
	{
		this.mLblStar = UnityHelper.GetLabel (this.transform,"Star/Label");
		this.mLblStar.text = string.Empty;
		this.mItemGrid = UnityHelper.Get<UIGrid> (this.transform,"RewardList/Grid");
		this.mScrollView = UnityHelper.Get<UIScrollView> (this.transform,"RewardList");
		this.mDrag = this.transform.GetComponent<UIDragScrollView> ();
		this.mGame = new List<GameObject> ();
		base.Start ();
	}
	
	protected override void CommitData ()
	{
		if (this.mData != null)
		{
			// Resetting the scroll position before rebuilding keeps a reused renderer from showing
			// the new row at the old offset.
			this.mScrollView.ResetPosition();
			BattleHellRewardInfoValue data = (BattleHellRewardInfoValue)this.mData;
			
			var obj = AssetManager.LoadAtControls ("GoodsItemRenderer") as GameObject;
			//清除原先对象
			for (int i = 0; i < this.mGame.Count; i++)
			{
				UnityEngine.Object.Destroy (this.mGame[i].gameObject);
			}
			
			this.mGame.Clear ();
			
			for (int i = 0; i < data.reward.Length; i++)
			{
				var tr = UnityEngine.Object.Instantiate (obj) as GameObject;
				tr.transform.parent = this.mItemGrid.transform;
				tr.transform.localScale = Vector3.one;
				tr.transform.localPosition = Vector3.zero;
				// Each spawned item forwards drags to the inner reward scroll view, so dragging on
				// an item scrolls the row instead of stopping at the item's collider.
				UIDragScrollView drag = tr.AddComponent<UIDragScrollView>();
				drag.scrollView = this.mScrollView;
				UIGoodsItemRenderer render = tr.GetComponent<UIGoodsItemRenderer>();
				tr.GetComponent<BoxCollider>().size = new Vector2(110,110);
				render.Data = data.reward[i].ToValue();
				render.eventHandler = OnClickItem;
				this.mGame.Add(tr);
			}
			
			this.mItemGrid.repositionNow = true;
			this.mLblStar.text = data.star.ToString();
			this.mLblStar.MakePixelPerfect ();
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
