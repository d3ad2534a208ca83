/// <summary>
/// Goods of the shop: the XmlItemShop row (shopid), the purchases left today (bproc) and made so
/// far (proc_count).
/// </summary>
public class ShopGoodsValue
{
    public int shopid;
    public int bproc;
    public int proc_count;
}
