/// <summary>
/// The seven-day carnival's days; id6 lists the day's choice of heroes as "bid,id,num|...".
/// </summary>
public class XmlSeven
{
    public int id;
    public string id6;
}
