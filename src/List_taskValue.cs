/// <summary>
/// A daily task, achievement or activeness chest: finish 0 under way, 1 claimable, 2 claimed; num
/// the progress (an achievement's tier); showAni asks the row to play its claim effect.
/// </summary>
public class List_taskValue
{
    public int id;
    public int num;
    public int finish;
    public int showAni;
}
