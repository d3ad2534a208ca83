/// <summary>
/// A VIP pack of the shop: its XmlItemShop row and whether it was bought (isBuy 1).
/// </summary>
public class ShopPacksValue
{
    public XmlItemShop item;
    public int isBuy;
}
