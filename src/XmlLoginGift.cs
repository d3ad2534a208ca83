/// <summary>
/// A seven-day login gift: up_rewards for a plain login (total_recharge 0), else recharge_rewards
/// once total_recharge is topped up. Rewards are "bid,id,num" entries joined by '|'.
/// </summary>
public class XmlLoginGift
{
    public int id;
    public int total_recharge;
    public string up_rewards;
    public string recharge_rewards;
}
