using Games.TableProto;

/// <summary>
/// 杂货铺 接口
/// </summary>
public interface ISundriesShopModel : IModel
{
    /// <summary>
    /// 请求 杂货铺 数据
    /// </summary>
    void DoInitialize();

    /// <summary>
    /// 购买 杂货铺 ID
    /// </summary>
    void DoBuyShopGoods(int id);

    /// <summary>
    /// 杂货铺 数据
    /// </summary>
    SundriesShopValue Data { get; }

    /// <summary>
    /// 杂货铺 物品 列表
    /// </summary>
    ListCollection SundriessShopGoodsListCollection { get; }
}
