/// <summary>
/// The level (open_point) at which a function, keyed by its name, opens; point_out is the notice
/// shown before that.
/// </summary>
public class XmlOpenConditions
{
    public string id;
    public string name;
    public int open_point;
    public string point_out;
}
