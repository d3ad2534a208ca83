using UnityEngine;

/// <summary>
/// A tower floor's special reward ("TowerSpecialReward"): its items in an ItemListSprite; "Close"
/// hides the popup.
/// </summary>
public class TowerSpecialReward : MonoBehaviour
{
    private ItemListSprite mItemList;

    private void Awake()
    {
        GameObject go = Instantiate(AssetManager.LoadAtModule("ItemListSprite", "Dungeon")) as GameObject;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        mItemList = go.GetComponent<ItemListSprite>();
        UIEventListener.Get(UnityHelper.GetObject(transform, "Close")).onClick = OnClose;
    }

    public ItemValue[] Data
    {
        set { mItemList.Data = value; }
    }

    private void OnClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
