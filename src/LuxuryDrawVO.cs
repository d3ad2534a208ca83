using System.Collections.Generic;

/// <summary>
/// The luxury draw's day: the credits drawn today (scoreCur), the credits the ultimate reward
/// needs (scoreMax), levelSpec 1 once that reward was received, and the reward itself.
/// </summary>
public class LuxuryDrawVO
{
    public int scoreCur;
    public int scoreMax;
    public int levelSpec;
    public List<ResourceValue> item_reward;
}
