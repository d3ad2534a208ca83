/// <summary>
/// One row of the time-limited hero ranking.
/// </summary>
public class LimitRankValue
{
    public string rank;
    public string nickname;
    public int score;
}
