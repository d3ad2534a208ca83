/*
 * Shows one ItemValue as a goods icon. Start instantiates a GoodsItemRenderer prefab as a child 45
 * units below this object. CommitData converts the item into a ResourceValue and gives the result
 * of ToValueByBID to that child as its data. Clicking the child, when the click carries data,
 * opens the item detail through UIGoodsItemRenderer.ShowItem.
 */
using bbproto;
using UnityEngine;

public class UIItemDetailRenderer : UIItemRenderer
{
    private ItemValue voData;
    private object dataObject;
			private ResourceValue val;
			private UIGoodsItemRenderer itemRenderer;

    protected override void Start()
    {
				InitView();
        base.Start();
    }
	private void InitView ()
	{
					GameObject goGoodsItem = AssetManager.LoadAtModule("GoodsItemRenderer", "Controls");
					GameObject childItem = Instantiate(goGoodsItem) as GameObject;
					childItem.transform.parent = transform;
					childItem.transform.localScale = Vector3.one;
					childItem.transform.localPosition = new Vector3(0, -45, 0);
					itemRenderer = childItem.GetComponent<UIGoodsItemRenderer>();
					// Start creates this ResourceValue once, and each commit refills it instead of
					// replacing it.
					val = new ResourceValue();
	}
    private void OnClickItem(string type, object data)
    {
				if(type=="clickGoodsItem"&& data!=null)
				{
					
					UIGoodsItemRenderer.ShowItem(data);
				}
    }
				protected override void CommitData()
				{
						// Data must be an ItemValue or null. Null, as for an empty slot, hides the
						// child renderer.
						voData = (ItemValue)mData;
						if (val != null && voData != null)
						{
            
								val.bid = (int)voData.type;
								val.num = voData.count;
								val.id = voData.id;
								if (itemRenderer != null)
								{
										itemRenderer.gameObject.SetActive(true);
										itemRenderer.Data = val.ToValueByBID();
										itemRenderer.eventHandler = OnClickItem;
								}
						}
						else
						{
								itemRenderer.gameObject.SetActive(false);
						}
        
    }
}
