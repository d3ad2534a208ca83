/// <summary>
/// One daily task, achievement or activeness chest of the tasks screen: finish 0 under way, 1 done
/// (its award can be claimed), 2 claimed. num is the task's progress, an achievement's current tier
/// threshold; showAni asks the row to play its claim effect.
/// </summary>
public class List_taskValue
{
    public int id;
    public int num;
    public int finish;
    public int showAni;
}
