/// <summary>
/// A star tier of the stage's reward: the stars it needs and its goods.
/// </summary>
public class BattleHellRewardInfoValue
{
    public int star;
    public ResourceValue[] reward;
}
