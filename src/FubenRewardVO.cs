/// <summary>
/// One reward of a fight: bid (the bag type), id and num.
/// </summary>
public class FubenRewardVO
{
    public int bid;
    public int id;
    public int num;
}
