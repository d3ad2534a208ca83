/// <summary>
/// Attribute bonus price by the number of the take (id): cost "bid,id,num".
/// </summary>
public class XmlFightdayAttribute
{
    public int id;
    public string cost;
}
