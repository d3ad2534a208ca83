/// <summary>
/// What the drop search shows: the XmlDropSearch row of the entry asked about.
/// </summary>
public class ChartVO
{
    public XmlDropSearch dropSearch;
}
