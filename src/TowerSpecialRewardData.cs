/// <summary>
/// A tower floor's special reward.
/// </summary>
public class TowerSpecialRewardData
{
    public int floor;
    public ItemValue[] itemValues;
}
