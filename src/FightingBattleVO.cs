/// <summary>
/// One battle of the day: its report key, win 1 for a win, time the hour it was fought.
/// </summary>
public class FightingBattleVO
{
    public string key;
    public int win;
    public int time;
}
