/// <summary>
/// Shop goods row: goods_show "type,id", need_cost_change "flag,step,cap" (flag 1: the price rises
/// by step per purchase up to cap), times_limit_every 0 no daily limit.
/// </summary>
public class XmlItemShop
{
    public int id;
    public string name;
    public string desc;
    public int gold_cost;
    public int gold_cost_ex;
    public string goods_show;
    public string need_cost_change;
    public int times_limit_every;
}
