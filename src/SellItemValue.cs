/// <summary>
/// A ticked row of a sell list: the item (itid, num), its unit price, the bag it is sold from and
/// whether it is ticked.
/// </summary>
public class SellItemValue
{
    public bool value;
    public int itid;
    public int num;
    public int sellPrice;
    public int sellType;
}
