/// <summary>
/// One side of the battle: the player, the fragments won (chip), the attribute bonus and how many
/// bonuses were taken today (costnum).
/// </summary>
public class FightingSideVO
{
    public FightingUserVO info;
    public ResourceValue[] chip;
    public FightingAttributeVO attribute;
    public int costnum;
}
