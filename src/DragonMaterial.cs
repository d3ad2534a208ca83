using UnityEngine;

/// <summary>
/// The recast screen's material slot: the icon of the goods picked for it (a HeroValue,
/// CopyEquipValue, TreasureValue or EquipDressValue), or empty.
/// </summary>
public class DragonMaterial : MonoBehaviour
{
    private UIGoodsItemRenderer mItem;

    public void SetData(object data)
    {
        if (mItem == null)
        {
            mItem = NGUITools.AddChild(gameObject, AssetManager.LoadAtControls("GoodsItemRenderer")).GetComponent<UIGoodsItemRenderer>();
        }
        CopyEquipValue equip = data as CopyEquipValue;
        mItem.Data = equip != null ? equip.GetEquipValue() : data;
        mItem.gameObject.SetActive(data != null);
    }
}
