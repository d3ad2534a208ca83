/// <summary>
/// Runestone row: name, quality (1..5), icon, the highest value of each attribute kind
/// (stat_max "kind,max|..."), the price of a perfect appraisal by the number of attributes
/// appraised (perfect_cost "count,price|...") and the silver one stone sells for.
/// </summary>
public class XmlFushi
{
    public int id;
    public string name;
    public int quality;
    public string head_icon;
    public string stat_max;
    public string perfect_cost;
    public int sell_num;
}
