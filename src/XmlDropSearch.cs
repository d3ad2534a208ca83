/// <summary>
/// Where a hero, an equipment or a treasure can be found, keyed by its id: info is the text shown.
/// </summary>
public class XmlDropSearch
{
    public int id;
    public string info;
}
