/*
 * Fills one row of the tower special reward list: a floor caption and up to four reward slots. The
 * slots are instantiated once, on first use, and reused for later data.
 */
using UnityEngine;

public class SpecialRewardItemRenderer : UIItemRenderer
{

    public UILabel floorLabel;
    public UIGrid rewardGrid;
    private GameObject[] go;
    private TowerSpecialRewardData voData;

    protected override  void CommitData()
    {
        // The cast is done before the null check; a null mData casts to null, and then nothing is
        // updated.
        voData = (TowerSpecialRewardData)mData;
        if (mData != null)
        {
            floorLabel.text = "Tower "+voData.floor+" Floor";
            if (go == null)
            {
                go = new GameObject[4];
            }
            GameObject prefab = AssetManager.LoadAtModule("ItemDetailRenderer", "Dungeon");
            for (int i = 0; i < 4; i++)
            {
                if (go[i] == null)
                {
                    go[i] = GameObject.Instantiate(prefab) as GameObject;
                    go[i].transform.parent = rewardGrid.transform;
                    go[i].transform.localScale = Vector3.one;
                }
                UIItemDetailRenderer detailRenderer = go[i].GetComponent<UIItemDetailRenderer>();
                detailRenderer.transform.localPosition = new Vector3(0, 0, 0);
                // Slots past the reward count get null data. For example, 2 rewards fill slots 0
                // and 1 and clear slots 2 and 3.
                if (i < voData.itemValues.Length)
                {
                    detailRenderer.Data = voData.itemValues[i];
                }
                else
                {
                    detailRenderer.Data = null;
                }
            }
            rewardGrid.repositionNow = true;
        }
    }

}
