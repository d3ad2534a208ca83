/*
 * Shows the stealing-message list. Data is expected to be a List<CopperMsgVO>, and CommitData
 * copies it into a reused ListCollection. That collection is handed to the list widget, which
 * draws each entry with the CopperMsgItemRenderer prefab loaded in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopperMsgPanelController : UIAutoCommitBehaviour
{
	private UILabel mTittle;
	private UIButton mBtnClose;
	private UIListContent mListContent;
	private ListCollection mListCollection;
	private object mData;
	
	public CopperMsgPanelController()
	{
	}

	protected override void Start()
	{
		this.mTittle = UnityHelper.GetLabel(this.transform, "Popup/Tittle/Label");
        this.mTittle.text = "Stealing Info";

        mTittle.MakePixelPerfect();

		this.mBtnClose = UnityHelper.Get<UIButton>(this.transform, "Popup/BtnPanel/CloseBtn");
		EventDelegate.Add(this.mBtnClose.onClick, new EventDelegate.Callback(this.OnClickClose));

		this.mListContent = UnityHelper.Get<UIListContent>(this.transform, "Popup/Grid/ListContent");
		this.mListContent.ItemRenderer = AssetManager.LoadAtModule("CopperMsgItemRenderer", "Copper");
		this.mListCollection = new ListCollection();

		base.Start();
	}

	protected virtual void OnClickClose()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// With null mData the previous entries stay on screen.
	/// </summary>
	protected override void CommitData()
	{
		base.CommitData();
		if (this.mData != null)
		{
            List<CopperMsgVO> list = (List<CopperMsgVO>)this.mData;
			// Cleared before refilling so repeated commits don't add the same messages again.
			this.mListCollection.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				this.mListCollection.Add(list[i]);
			}
			// The same collection is assigned again on every commit.
			this.mListContent.DataProvider = this.mListCollection;
		}
	}

	public object Data
	{
		get { return this.mData; }
		set
		{
			this.mData = value;
			this.InvalidNow();
		}
	}
}
