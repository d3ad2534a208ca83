/// <summary>
/// The player's tower: current and best floor, resets and challenges left, the price of a
/// challenge, and the sweep (status 1 while sweeping, left_time to the next floor).
/// </summary>
public class LockDemonTowerData
{
    public int cur;
    public int max;
    public int reset_num;
    public int num;
    public int gold;
    public int status;
    public int left_time;
}
