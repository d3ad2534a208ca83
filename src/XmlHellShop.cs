/// <summary>
/// Hell store goods row (sid): the price as "bid,id" ("6,12093" Psyche Wood, "9,99902" ingot) and
/// its amount.
/// </summary>
public class XmlHellShop
{
    public int id;
    public string spend_type;
    public int spend_num;
}
