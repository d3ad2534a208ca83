/// <summary>
/// Item row. need_item is the item needed to use it (0 when none); preview lists a pack's
/// rewards as '|'-separated "type,id,num".
/// </summary>
public class XmlItemDirect
{
    public int id;
    public string name;
    public int quality;
    public int minor_type;
    public string head_icon;
    public string info;
    public int need_item;
    public int sell_able;
    public int sell_num;
    public string preview;
}
