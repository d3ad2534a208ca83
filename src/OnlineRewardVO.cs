using System.Collections.Generic;

/// <summary>
/// The next online-time reward: id (1 to 7), reward_cd the seconds left, action 1 when it can be
/// claimed now.
/// </summary>
public class OnlineRewardVO
{
    public int id;
    public int action;
    public int reward_cd;
    public List<ResourceValue> online_award;
}
