/// <summary>
/// The totals of an exploration (45,6): common events, BOSS fights and the jousts with players.
/// </summary>
public class ExploreTotalValue
{
    public ExploreCommonValue commonlist;
    public ExploreBossValue bosslist;
    public ExplorePvPValue pvplist;
}
