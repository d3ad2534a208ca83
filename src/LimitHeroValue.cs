using System.Collections.Generic;

/// <summary>
/// The time-limited hero event as the list reply gives it: the player's rank and credits, the
/// summons left until a 5-star hero, the next summon's cost (0 when free) and the ranking.
/// </summary>
public class LimitHeroValue
{
    public int my_rank;
    public int my_core;
    public int next_num;
    public int gold_cost;
    public int free_time;
    public List<int> heroList;
    public List<LimitRankValue> rankListVO;
}
