/// <summary>
/// The seven-day half-price offer: prices, the number of buyers allowed and its rewards.
/// </summary>
public class XmlSell
{
    public int id;
    public int price;
    public int half_price;
    public int sell_sum;
    public string sell_rewards;
}
