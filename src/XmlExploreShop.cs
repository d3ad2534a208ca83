/// <summary>
/// Talisman shop row: exchage_things is "bid,id,num"; priced in talismans (exchange_cost) or, when
/// that is 0, in ingots (exchange_costyb).
/// </summary>
public class XmlExploreShop
{
    public int id = 0;
    public string name;
    public string exchage_things;
    public int exchange_cost = 0;
    public int exchange_costyb = 0;
}
