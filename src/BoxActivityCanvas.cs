/*
 * Main activity screen. It lists what a chest can drop and places three box slots. On new data it
 * fills each slot with the held box and key counts and a discount multiplier. Slot clicks go to
 * the controller as ClickBox, and drop-item clicks open that item's detail.
 */
using UnityEngine;
using ValleTro;
using AssemblyCSharp;
using System.Collections.Generic;
using GameDataEditor;

public class BoxActivityCanvas : UIScriptBehaviour
{
	private UILabel mLblItemShow;
	private UIGrid mGrid;

	private List<BoxActivityItemRenderer> mLstBox;
	private int[] mPosX = new int[]{0,-180,180};
	private int[] mPosY = new int[]{-75,-180,-180};

	private Transform mDiscount;
	private UILabel mLblDis;

	private UILabel mLblTime;

	private GlobalModel mGlobalModel;
	
	protected override void Start()
	{
		mLblItemShow = UnityHelper.GetLabel(transform,"ItemShow/Tittle/Label");
		mLblItemShow.text="Chest Drop";
		
		mLblItemShow.MakePixelPerfect();
		mGrid = UnityHelper.Get<UIGrid>(transform,"ItemShow/ScrollView/Grid");

		UITexture mBg = UnityHelper.Get<UITexture>(transform,"Background");
		// The background is at least 960 tall and is moved down by half the screen height.
		mBg.height = Mathf.Max((int)Config.RealHeight,960);
		mBg.transform.localPosition = new Vector3(0,-Config.RealHeight/2,0);

		// The show string is split on '|' into entries and each entry on ','. Entries with fewer
		// than two fields are skipped; kept entries are read as bid, id and num.
		string str = XmlModel.Get<XmlShowBaoxiang>(1).show;
		string[] one = str.Split('|');
		GameObject obj = AssetManager.LoadAtControls("GoodsItemRenderer");
		for (int i = 0; i < one.Length; i++) {
			string[] two = one[i].Split(',');
			if(two.Length > 1 ){
				GameObject item = (GameObject)GameObject.Instantiate(obj);
				item.transform.parent = mGrid.transform;
				item.transform.localScale = Vector3.one;
				item.GetComponent<BoxCollider>().size = new Vector2(128,103);
				ResourceValue val = new ResourceValue();
				val.bid = int.Parse(two[0]);
				val.id = int.Parse(two[1]);
				val.num = int.Parse(two[2]);
				UIGoodsItemRenderer uitem = item.GetComponent<UIGoodsItemRenderer>();
				uitem.Data = val.ToValueByBID();
				uitem.eventHandler = new TypeEventHandler(OnClickItemRenderer);
			}
		}
		mGrid.repositionNow = true;

		Transform can = UnityHelper.Get<Transform>(transform,"Canvas");
		GameObject prefab = AssetManager.LoadAtModule ("BoxActivityItemRenderer", "BoxActivity");
		mLstBox = new List<BoxActivityItemRenderer> ();
		// One slot is created per mPosX/mPosY pair, at (0,-75), (-180,-180) and (180,-180).
		for (int i = 0; i < mPosX.Length; i++) {
			GameObject item = (GameObject)GameObject.Instantiate(prefab);
			item.transform.parent = can;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition =new Vector3(mPosX[i],mPosY[i]);
			BoxActivityItemRenderer renderer = item.GetComponent<BoxActivityItemRenderer>();
			renderer.eventHandler = new TypeEventHandler(OnClickBox);
			mLstBox.Add(renderer);
		}

		mDiscount = UnityHelper.Get<Transform>(can,"TittleDiscount");
		mDiscount.gameObject.SetActive (false);
		mLblDis = UnityHelper.GetLabel (mDiscount, "Label");
		mLblDis.text = string.Empty;
		mLblDis.MakePixelPerfect();
		mLblTime = UnityHelper.GetLabel (transform, "LabelTime");
		mLblTime.text = string.Empty;
		mLblTime.MakePixelPerfect();

		mGlobalModel = ModelManager.GetModel<GlobalModel>();

		base.Start();
	}

	private void OnClickItemRenderer(string type, object data)
	{
		if (type == UIGoodsItemRenderer.ITEM_CLICK) { 
			if(data != null){
				UIGoodsItemRenderer.ShowItem(data);
			}
		}
	}

	private void OnClickBox(string type,object data)
	{
		if (onTrigger != null) {
			onTrigger("ClickBox",data);
		}
	}
	
	/// <summary>
	/// Slots are filled by index, so val.list can hold at most three entries. dis is a string such
	/// as "8", which becomes a 0.8 multiplier after division by ten; an empty string gives 1.
	/// </summary>
	protected override void CommitData ()
	{
		if (mData != null) {
			BoxActivityVO val = (BoxActivityVO)mData;
			for (int i = 0; i < val.list.Count; i++) {
				val.list[i] = OnCreateNum(val.list[i]);
				val.list[i].dis = (val.dis != string.Empty ? float.Parse(val.dis) / 10 : 1);
				mLstBox[i].Data = val.list[i];
			}
			
			mDiscount.gameObject.SetActive (false);
			if (val.dis != string.Empty) {
				mDiscount.gameObject.SetActive (true);
				mLblDis.text = "Time-limited " + val.dis + "Off";
				mLblDis.MakePixelPerfect();
			}

			mLblTime.text = string.Empty;
			if(val.time_str != string.Empty){
				mLblTime.text = "Time-limited Discount: " + val.time_str;
			}
			mLblTime.MakePixelPerfect();
		}
	}

	/// <summary>
	/// newval and val are the same object, so the counts are written into the item passed in.
	/// boxnum is the held count of item 70003 - ctid + 1 and keynum that of 71003 - ctid + 1; each
	/// is 0 when GlobalModel has no entry for it.
	/// </summary>
	private BoxActivityItemValue OnCreateNum(BoxActivityItemValue val)
	{
		BoxActivityItemValue newval = val;
		int clid = newval.ctid;
		DirectValue cbox = mGlobalModel.GetDirectByID( 70003 - clid +1);
		if(cbox != null ){
			val.boxnum = cbox.num;
		}else{
			val.boxnum = 0;
		}
		DirectValue ckey = mGlobalModel.GetDirectByID( 71003 - clid +1);
		if(ckey != null){
			val.keynum = ckey.num;
		}else{
			val.keynum = 0;
		}
		return newval;
	}
}
