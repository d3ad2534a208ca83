/// <summary>
/// A purchase whose count the VIP level limits: its type, gold price, the times bought today and
/// the most allowed at vip_lv.
/// </summary>
public class VipPreBuyData
{
    public int type;
    public int gold;
    public int has_buy;
    public int max_buy;
    public int vip_lv;
}
