/// <summary>
/// A peach tree of an orchard page: where it stands (region, page, position), its kind (XmlPeento
/// id), the seconds its occupation has left, its occupant, how often the occupation was extended
/// (overtime) and the ingots one more extension costs (gold).
/// </summary>
public class CopperPageInfoVO
{
    public int region_id;
    public int page_id;
    public int page_pos;
    public int type;
    public int end_time;
    public int cuser_id;
    public string nickname;
    public int level;
    public string family_name;
    public int overtime;
    public int gold;
}
