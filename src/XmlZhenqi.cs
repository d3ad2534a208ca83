/// <summary>
/// Genuine (qi) row. base_attrl is "key:base,key:step"; an experience qi, only fed to others, has
/// none.
/// </summary>
public class XmlZhenqi
{
    public int id;
    public string name;
    public int quality;
    public string qualifications;
    public string head_icon;
    public string minor_display;
    public string base_attrl;
}
