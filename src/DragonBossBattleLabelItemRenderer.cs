/*
 * Renders one damage-threshold row for a dragon boss: a text line stating the damage step and, to
 * its right, a goods icon for the reward that step converts into. Clicking the icon opens the item
 * details. Data is an ASObject holding an int "need" and a comma-separated string "damger".
 */
using System;
using UnityEngine;
public class DragonBossBattleLabelItemRenderer : UIItemRenderer
{
    private UILabel mLblDesc;

    private UIGoodsItemRenderer mItem;
	
	protected override void Start()
	{
		GameObject resource = AssetManager.LoadAtControls("GoodsItemRenderer");
		GameObject go = UnityEngine.Object.Instantiate(resource) as GameObject;
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3(200, 0);
		go.transform.localScale = Vector3.one;
		mItem = go.GetComponent<UIGoodsItemRenderer>();
		
		UnityHelper.GetLabel(mItem, "Name").gameObject.SetActive(false);
		mItem.eventHandler = new TypeEventHandler(OnClickItem);
		
		mLblDesc = UnityHelper.GetLabel(transform, "Label");
		
		base.Start ();
	}
	
	private void OnClickItem(string type, object data)
    {
        if (data != null)
        {
            UIGoodsItemRenderer.ShowItem(data);
        }
    }
	
	protected override void CommitData()
	{
		base.CommitData ();
		ASObject value = (ASObject)mData;
		int need = (int)value["need"];
		decimal result = new decimal(0);
        string pla = string.Empty;
		// Amounts of 10000 or more are shown in units of ten thousand, rounded to a whole number
		// and padded with four zeros, so need 123456 gives 12 and displays "120000". Smaller
		// amounts print as they are.
		if(need >= 10000)
		{
			 result = Math.Round(need / new decimal(10000), 0);
            pla = "0000";
		}else
        {
            result = need;
        }
		mLblDesc.text = "[BCA672]With every[-]"+result + pla +"[BCA672] points of damage dealt, they can be transferred to：";
		mLblDesc.MakePixelPerfect();
		string damger = (string)value["damger"];
		// The three comma-separated fields are read as bid, id and num, in that order, and
		// ToValueByBID turns them into the icon's data.
		string[] damge = damger.Split(new char[] { ',' });
        ResourceValue rescr = new ResourceValue();
		rescr.id = int.Parse(damge[1]);
		rescr.num  =int.Parse(damge[2]);
		rescr.bid = int.Parse(damge[0]);
		mItem.Data = rescr.ToValueByBID();
	}
}
