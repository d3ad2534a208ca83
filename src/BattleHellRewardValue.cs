/// <summary>
/// The stage's reward: the stars gained in the stage and the reward of each star tier.
/// </summary>
public class BattleHellRewardValue
{
    public int section_star;
    public BattleHellRewardInfoValue[] reward;
}
