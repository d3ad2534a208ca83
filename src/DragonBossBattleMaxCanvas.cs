/*
 * Shows a dragon boss's best-reward panel: a title naming the dragon in its quality colour, and a
 * grid of goods icons built from the boss's drop_max list. Each commit destroys the previous
 * boss's icons and builds new ones, and the grid then lays them out again. When mData is null,
 * nothing changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class DragonBossBattleMaxCanvas : UIScriptBehaviour
{
	private UIGrid mGrid;
	
	private List<GameObject> mGame;
	
	private UILabel mLblTittle;
	
	
	protected override void Start()
	{
		mLblTittle = UnityHelper.GetLabel(transform, "Label");
		mLblTittle.text = string.Empty;
		mLblTittle.MakePixelPerfect();
		mGrid = UnityHelper.Get<UIGrid>(transform, "ScrollView/Grid");
		mGame = new List<GameObject>();		 	
		
		base.Start ();
	}
	
	protected override void CommitData()
	{
		if(mData != null)
		{
			XmlBoss xmlHeb = (XmlBoss)mData;
			string qulaity = ColorConfig.GetColorStr(XmlModel.Get<XmlHero>(xmlHeb.dragon_id).quality);
			mLblTittle.text = "[ffff00]Everytime your faction challenges"+ qulaity + XmlModel.Get<XmlHero>(xmlHeb.dragon_id).name +"[ffff00]the best reward will be:：";
			mLblTittle.MakePixelPerfect();
			// Old icons are destroyed and the list cleared, so repeated commits don't pile up
			// rewards in the grid.
			for(int i = 0;i < mGame.Count; i++)
			{
				UnityEngine.Object.Destroy(mGame[i].gameObject);
			}
			mGame.Clear();
			GameObject resource = AssetManager.LoadAtControls("GoodsItemRenderer");
			// drop_max holds entries separated by '|', each "bid,id,num", so "1,5,10|2,7,1" yields
			// two icons.
			string[] value = xmlHeb.drop_max.Split(new char[]{'|'});
			for(int i = 0; i < value.Length; i++)
			{
				string[] item = value[i].Split(new char[]{','});
                ResourceValue va = new ResourceValue();
				va.bid = int.Parse(item[0]);
                va.id = int.Parse(item[1]);
                va.num = int.Parse(item[2]);
        		GameObject go = UnityEngine.Object.Instantiate(resource) as GameObject;
				go.transform.parent = mGrid.transform;
				go.transform.localScale = Vector3.one;
				UIGoodsItemRenderer mItem = go.GetComponent<UIGoodsItemRenderer>();
				// The collider is set to 95 by 95 so every icon has the same click area.
				go.GetComponent<BoxCollider>().size = new Vector2(95, 95);
				UnityHelper.GetLabel(go, "Name").gameObject.SetActive(false);
				mItem.Data = va.ToValueByBID();
				mItem.eventHandler = new TypeEventHandler(OnClickItem);
				mGame.Add(go);
			}
			mGrid.repositionNow = true;
		}
	}
	
	private void OnClickItem(string type, object data)
	{
		if(type == UIGoodsItemRenderer.ITEM_CLICK && data != null)
		{
			UIGoodsItemRenderer.ShowItem(data);
		}
	}
}
