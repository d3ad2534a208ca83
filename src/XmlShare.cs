/// <summary>
/// The share-reward milestones: reach_guys players are needed for the reward reach_rewards, one
/// "bid,id,num" entry.
/// </summary>
public class XmlShare
{
    public int id;
    public string reach_desc;
    public string reach_rewards;
    public int reach_guys;
}
