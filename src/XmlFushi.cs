/// <summary>
/// Runestone row: quality, the highest value of each attribute kind (stat_max), the price of a
/// perfect appraisal by attributes appraised (perfect_cost) and the silver a stone sells for.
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
