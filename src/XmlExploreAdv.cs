/// <summary>
/// Special encounter row; select_dec holds its two answers, comma-separated.
/// </summary>
public class XmlExploreAdv
{
    public int id = 0;
    public string name;
    public string dec;
    public string select_dec;
}
