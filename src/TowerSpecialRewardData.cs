/// <summary>
/// A tower floor number and the items of its special reward.
/// </summary>
public class TowerSpecialRewardData
{
    public int floor;
    public ItemValue[] itemValues;
}
