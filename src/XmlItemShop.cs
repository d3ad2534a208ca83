/// <summary>
/// Shop goods row. goods_show is "type,id" (ResourceValue kind codes), need_cost_change
/// "flag,step,cap" (flag 1: the price rises by step per purchase up to cap); times_limit_every 0
/// means no daily limit.
/// </summary>
public class XmlItemShop
{
    public int id;
    public string desc;
    public int gold_cost;
    public string goods_show;
    public string need_cost_change;
    public int times_limit_every;
}
