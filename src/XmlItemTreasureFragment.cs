/// <summary>
/// A plain row of public fields, looked up through XmlModel.Get&lt;T&gt; by its id.
/// </summary>
public class XmlItemTreasureFragment
{
    public int id;
    public string name;
    public int quality;
    public string head_icon;
    public string info;
}
