/// <summary>
/// Secret store goods row (sid): the price's resource id (99902 gold, 99906 ghost) and amount.
/// </summary>
public class XmlMystery
{
    public int id;
    public int spend_type;
    public string spend_num;
}
