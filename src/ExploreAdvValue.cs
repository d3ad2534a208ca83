/// <summary>
/// A special encounter waiting for the player's answer (45,4): id names it in the answer, advid is
/// its XmlExploreAdv row.
/// </summary>
public class ExploreAdvValue
{
    public int id;
    public int advid;
}
