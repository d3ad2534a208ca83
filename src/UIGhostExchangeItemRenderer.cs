using UnityEngine;

/// <summary>
/// A reward of the demon hunt exchange: the goods ("Goods") and the "CanGet" mark when it can be
/// claimed.
/// </summary>
public class UIGhostExchangeItemRenderer : UIItemRenderer
{
    private UIGoodsItemRenderer mGoods;
    private GameObject mCanGet;

    protected override void Start()
    {
        mGoods = UnityHelper.Get<UIGoodsItemRenderer>(transform, "Goods");
        mCanGet = UnityHelper.GetObject(transform, "CanGet");
        base.Start();
    }

    protected override void CommitData()
    {
        GhostExchangeDataValue value = (GhostExchangeDataValue)mData;
        mGoods.Data = value.reward;
        mCanGet.SetActive(value.status == 1);
    }
}
