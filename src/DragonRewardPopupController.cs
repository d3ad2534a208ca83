/*
 * Shows a popup of reward items. Data only stores a list; CommitData rebuilds one goods renderer
 * per entry inside a grid. Once the grid has repositioned, Layout resizes the background and moves
 * the top bar, close button, title and confirm button to its new edges. Close and confirm both
 * just hide the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonRewardPopupController : UIAutoCommitBehaviour
{
	private Transform			mTop;					// 上物品栏
	private UIButton			mClose;					// 关闭按钮
	private Transform			mTitle;
	private UIButton			mConfirm;				// 确定按钮

	private UISprite			mBackground;			// 背景框
	private UIAutoSize			mAutoSize;				// 自动大小脚本

	// 中间部分
	private UIGrid				mItemGrid;

	protected override void Start()
	{
		mTop					= UnityHelper.Get<Transform>(transform, "Popup/Top");

		mClose					= UnityHelper.GetButton(transform, "Popup/Background/Close");
		mTitle					= transform.Find("Popup/Background/Title");
		mConfirm				= UnityHelper.GetButton(transform, "Popup/Confirm");
		mBackground				= UnityHelper.GetSprite(transform, "Popup/Background");
		mAutoSize				= mBackground.GetComponent<UIAutoSize>();

		mItemGrid				= UnityHelper.Get<UIGrid>(transform, "Popup/RewardInfo/RewardPanel");

		EventDelegate.Add(mClose.onClick, OnClickClose);
		EventDelegate.Add(mConfirm.onClick, OnClickClose);

		// CommitData walks mGame, so the list is created before base.Start.
		mGame					= new List<GameObject>();
		base.Start();
	}

	private void OnClickClose()
	{
		AudioManager.PlayButtonSound();
		gameObject.SetActive(false);
	}




	private ArrayList mData;

	public ArrayList Data
	{
		set
		{
			mData = value;
		}
	}

	private List<GameObject>	mGame;

	protected override void CommitData()
	{
		// A null list leaves the previous renderers in place. Otherwise every old renderer is
		// destroyed before new ones are built, so entries never pile up across commits.
		if (mData != null)
		{
			for (int i=0; i<mGame.Count; i++)
			{
				Destroy(mGame[i].gameObject);
			}
			mGame.Clear();
			GameObject gfbgift  = AssetManager.LoadAtControls ("GoodsItemRenderer");
			for (int i =0; i < mData.Count; i++) 
			{
				GameObject item = Instantiate (gfbgift) as GameObject;
				item.transform.parent = mItemGrid.transform;
				item.transform.localScale = Vector3.one;
				UIGoodsItemRenderer render = item.GetComponent<UIGoodsItemRenderer>();
				render.Data = mData[i];
				mGame.Add(item);
			}
			// Layout is hooked to the grid's reposition, so the background is sized only after the
			// items have been placed.
			mItemGrid.onReposition = Layout;
			mItemGrid.repositionNow = true;
		}
	}


	public void Layout()
	{
		// Unhooks itself so it runs once per commit. Positions follow half the background height;
		// e.g. a height of 400 puts the top bar at y 193, the close button at y 147, the title at
		// y 127 and confirm at y -142.
		mItemGrid.onReposition = null;
		mAutoSize.Resize();
		mTop.localPosition					= new Vector3(0, mBackground.height / 2f - 7, 0);
		mClose.transform.localPosition		= new Vector3(250, mBackground.height / 2f - 53, 0);
		mTitle.localPosition				= new Vector3(0, mBackground.height / 2f - 73, 0);
		mConfirm.transform.localPosition	= new Vector3(0, - mBackground.height / 2f + 58, 0);
	}
}
