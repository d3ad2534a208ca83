/*
 * Renders one row of items. CommitData takes an ItemValue array and, on first use of each slot,
 * creates an ItemDetailRenderer instance under this object's UIGrid. It then passes each slot its
 * item and asks the grid to reposition. Later commits reuse the instances already created rather
 * than instantiating new ones.
 */
using UnityEngine;
using bbproto;

public class UIItemListItemRenderers : UIItemRenderer {
    private ItemValue[] itemValueArr;
    private GameObject[] go;
	// Use this for initialization
	protected override void Start () 
    {
        base.Start();
        UIEventListener.Get(gameObject).onClick = OnClickItem;
	}

	void OnClickItem (GameObject gameObject)
	{

	}
		
		protected override void CommitData() 
    {
        itemValueArr = (ItemValue[])mData;
        if (itemValueArr != null) {
            // The instance array is sized by the first array committed and kept afterwards. Later
            // arrays must therefore be no longer than the first one.
            if (go == null) {
                go = new GameObject[itemValueArr.Length];
            }
            GameObject gos = AssetManager.LoadAtModule("ItemDetailRenderer", "Dungeon");
            UIGrid diyGrid = base.GetComponent<UIGrid>();
      
            for (int i = 0, length = itemValueArr.Length; i < length; i++) {
                if (go[i] != null) {
                    UIItemDetailRenderer uiDetailsItem = go[i].GetComponent<UIItemDetailRenderer>();
                    // Existing instances only receive new data. Null slots in the array are passed
                    // through as well, and the detail renderer hides itself for them.
                    uiDetailsItem.Data = itemValueArr[i];
                }
                else {
                    go[i] = Instantiate(gos) as GameObject;
                    go[i].transform.parent = diyGrid.transform;
                    go[i].transform.localScale = Vector3.one;


                    UIItemDetailRenderer uiDetailsItem = go[i].GetComponent<UIItemDetailRenderer>();
                    uiDetailsItem.transform.localPosition = new Vector3(0f, 0f, 0f);

                    uiDetailsItem.Data = itemValueArr[i];

                }
            }
            // Repositioning is requested after every child is in place, so the grid lays them all
            // out together.
            diyGrid.repositionNow = true;
        }
    }
}
