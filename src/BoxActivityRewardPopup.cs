/*
 * Reward popup for opened boxes. On new data it plays its animation and rebuilds one renderer per
 * reward that converts to a displayable value. It then sizes the background and places the title
 * and buttons to fit the rows. The close and confirm buttons both raise ClosePopup.
 */
using UnityEngine;
using System.Collections;
using ValleTro;
using System.Collections.Generic;

public class BoxActivityRewardPopup : UIScriptBehaviour
{

	private Transform mClose;
	
	private Transform mConfirm;
	
	private UILabel mTitle;
	
	private UISprite mBackground;
	
	private UIGrid mItemGrid;

	private List<GameObject> mGame;

	private Animation mAni;

	protected override void Start ()
	{
		mClose = transform.Find("Popup/Close");
		mConfirm = transform.Find("Popup/Confirm");
		
		mTitle = UnityHelper.GetLabel(transform,"Popup/Title");
		mBackground = UnityHelper.GetSprite(transform,"Popup/Background");
		mItemGrid = UnityHelper.Get<UIGrid>(transform,"Popup/Reward");
		
		UIButton mBtnConfirm = mConfirm.GetComponent<UIButton>();
		EventDelegate.Add(mBtnConfirm.onClick,new EventDelegate.Callback(OnConfirm));
		
		UIButton mBtnClose = mClose.GetComponent<UIButton>();
		EventDelegate.Add(mBtnClose.onClick,new EventDelegate.Callback(OnConfirm));

		mGame = new List<GameObject> ();

		mAni = UnityHelper.Get<Animation> (transform, "Popup");
		
		base.Start ();
	}

	private void OnConfirm()
	{
		AudioManager.PlayButtonSound();
		if (onTrigger != null) {
			onTrigger ("ClosePopup",mData);
		}
	}
	
	protected override void CommitData ()
	{
		if (mData != null)
		{
			mAni.Play();
			
			List<ResourceValue> mList = (List<ResourceValue>)mData;
			ArrayList realList = new ArrayList ();
			
			for (int i = 0; i < mList.Count; i++) {
				object val = mList[i].ToValueByBID ();
				if (val != null){
					realList.Add (val);
				}
			}
			
			// Renderers from the previous showing are destroyed first, so the grid holds only the
			// current rewards.
			for (int i = 0; i < mGame.Count; i++) {
				GameObject.Destroy(mGame[i].gameObject);
			}

			mGame.Clear();

			GameObject prefab = AssetManager.LoadAtControls ("GoodsItemRenderer");
			for (int i = 0; i < realList.Count; i++)
			{
				GameObject item = (GameObject) GameObject.Instantiate(prefab);
				item.transform.parent = mItemGrid.transform;
				item.transform.localScale = Vector3.one;
				
				UIGoodsItemRenderer uitem = item.GetComponent<UIGoodsItemRenderer>();
				uitem.Data = realList[i];

				mGame.Add(item);
			}
			mItemGrid.repositionNow = true;
			
			mTitle.text = "You've obtained：";
			
			// Four items fit per row. Example: 5 rewards give 2 rows and a height of 210 + 2*130 =
			// 470, placing the title at y 150, close at 180 and confirm at -180. With no rewards,
			// (0 - 1) / 4 truncates to 0, so one row is still reserved.
			int rows = (realList.Count - 1) / 4 + 1;
			float height = 210 + rows * 130;
			mBackground.height = (int)height;
			
			Vector3 pos = mTitle.transform.localPosition;
			pos.y = height/2 - 85;
			
			mTitle.transform.localPosition = pos;
			
			pos = mClose.localPosition;
			pos.y = height/2 - 55;
			mClose.localPosition = pos;
			
			pos = mConfirm.localPosition;
			pos.y = -height/2 + 55;
			mConfirm.localPosition = pos;
		}
	}
}
