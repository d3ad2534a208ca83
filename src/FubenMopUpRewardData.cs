/// <summary>
/// The summed rewards of a sweep of one node at one difficulty.
/// </summary>
public class FubenMopUpRewardData
{
    public int silverNum;
    public int soulNum;
    public int expNum;
    public int difficulty;
    public ListCollection itemList;
}
