/*
 * Ranking popup for either dungeon star rankings or tower floor rankings. Start looks up its
 * widgets by child path, loads the rank row renderer and fetches both models before calling
 * base.Start. Setting Data requests a redraw through InvalidNow. CommitData picks the mode from
 * the runtime type of Data. A FubenOrderListVO shows stars and the dungeon rank list; a
 * TowerOrderVO shows the floor with the star icon hidden and the tower rank list. The close button
 * destroys the whole popup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using bbproto;

public class RankController : UIAutoCommitBehaviour
{

	/// <summary>
	/// ui.
	/// </summary>
	private UISprite titleLabelSprite;
	private UILabel mineRankLabel;
	private UILabel progressLabel;
	private UILabel progressValueLabel;
    private UISprite star;
	private UIButton close;
	private UIPanel scrollView;
	private UIListContent mListContent;
	
	
	private object mData;
    //model
    DungeonModel mDungeonModel;
    LockDemonTowerModel mTowerModel;
    
    protected override void Start(){
		titleLabelSprite = UnityHelper.GetSprite(transform, "Background/Title/LabelSprite");
		mineRankLabel = UnityHelper.GetLabel(transform, "Background/MineRankSprite/Label");
		progressLabel = UnityHelper.GetLabel(transform, "Background/ProgressLabel");
		progressValueLabel = UnityHelper.GetLabel(transform, "Background/ProgressLabel/Label");
        star = UnityHelper.GetSprite(transform, "Background/ProgressLabel/Label/Star");
		close = UnityHelper.GetButton(transform, "CloseButton");
		scrollView = UnityHelper.Get<UIPanel>(transform, "ScrollView");
		// The list component is searched for under the scroll view, so the ScrollView child must
		// contain a UIListContent.
		mListContent = scrollView.GetComponentInChildren<UIListContent>();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("RankItemRenderer", "Dungeon");
		
		EventDelegate.Add(close.onClick, OnCloseHandler);
        mDungeonModel = ModelManager.GetModel<DungeonModel>();
        mTowerModel = ModelManager.GetModel<LockDemonTowerModel>();
		
		base.Start();
	}
    
    void OnDestroy() {
        if (close != null) {
			EventDelegate.Remove(close.onClick, OnCloseHandler);
		}
    }
	
	protected override void CommitData(){
		if(mData != null){
            if (mData is FubenOrderListVO)
            {
				FubenOrderListVO vo = (FubenOrderListVO)mData;
				titleLabelSprite.spriteName = "rank_title_dungeon";
				progressLabel.text = "Progress:";
                star.gameObject.SetActive(true);
                // The rows come from the model's rank list, not from Data. Data only supplies the
                // player's own progress and rank.
                mListContent.DataProvider = mDungeonModel.mDungeonRankListInfo;
				progressValueLabel.text = vo.star.ToString();
				// An order of 0 or less shows "Not ranked".
				mineRankLabel.text = vo.order > 0 ? vo.order.ToString() : "Not ranked";
			}
            else if (mData is bbproto.TowerOrderVO)
            {
				TowerOrderVO vo = (TowerOrderVO)mData;
				titleLabelSprite.spriteName = "rank_title_tower";
				progressLabel.text = "Progress:";
                star.gameObject.SetActive(false);
                mListContent.DataProvider = mTowerModel.mTowerRankListInfo;
                progressValueLabel.text = vo.floor.ToString() + "Floor";
                mineRankLabel.text = vo.order > 0 ? vo.order.ToString() : "Not ranked";
			}
		}
	}
	
	#region 事件处理
	
	protected void OnCloseHandler(){
		if(gameObject != null){
			Destroy(gameObject);
		}
	}
	
	#endregion
	
	public object Data{
		set{
			mData = value;
			// Data has no getter; each assignment requests a redraw through InvalidNow.
			InvalidNow();
		}
	}
}
