/// <summary>
/// A seven-day target: reach_target is its kind (1 level ... 7 VIP level), reach_times the amount,
/// reach_ac_rewards the rewards as "bid,id,num" entries joined by '|'.
/// </summary>
public class XmlTarget
{
    public int id;
    public int reach_target;
    public int reach_times;
    public string reach_ac_rewards;
}
