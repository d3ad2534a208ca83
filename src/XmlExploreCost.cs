/// <summary>
/// Exploration duration row: Length in seconds; price's third comma field is the price shown.
/// </summary>
public class XmlExploreCost
{
    public int id = 0;
    public int Length = 0;
    public string price;
}
