/// <summary>
/// A peach tree of an orchard page: its place, kind (XmlPeento id), occupation seconds left and
/// occupant, the extensions so far (overtime) and the ingots the next one costs (gold).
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
