/// <summary>
/// Equipment fragment row: need_part fragments make the piece.
/// </summary>
public class XmlItemFragment
{
    public int id;
    public string name;
    public int quality;
    public string head_icon;
    public string info;
    public int need_part;
    public int sell_type;
    public int sell_num;
}
