/// <summary>
/// Jousts with other players: those won with the loot taken, those lost with the items lost.
/// </summary>
public class ExplorePvPValue
{
    public ExploreCommonValue win = new ExploreCommonValue();
    public ExploreCommonValue lost = new ExploreCommonValue();
}
