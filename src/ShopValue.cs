/// <summary>
/// A hero draw of the shop: seconds until the next free draw (downtime), the ingot cost of one and
/// of ten draws (both 0 for a token draw) and the tokens the player owns (cur_num).
/// </summary>
public class ShopValue
{
    public int downtime;
    public int gold_cost;
    public int gold_cost_ten;
    public string cur_num;
}
