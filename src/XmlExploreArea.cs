/// <summary>
/// Exploration region row. area_basis is the region to open first, open_need1/open_need2 the PVP
/// and BOSS battle scores it asks; the drop lists are '|'-separated "bid,id,num".
/// </summary>
public class XmlExploreArea
{
    public int id = 0;
    public string name;
    public string area_pic;
    public int area_basis = 0;
    public string open_need1;
    public string open_need2;
    public string fighting_adv;
    public string boss_dropshow;
    public string explore_dropshow;
}
