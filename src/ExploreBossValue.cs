/// <summary>
/// BOSS monsters found (proc), defeated (win) and lost to (lost), and the Dragon Balls obtained.
/// </summary>
public class ExploreBossValue
{
    public int proc;
    public int win;
    public int lost;
    public ResourceValue[] reward = new ResourceValue[0];
}
