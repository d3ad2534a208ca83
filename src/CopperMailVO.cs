/// <summary>
/// An entry of the orchard battle log; battle_key names its replay (empty: none).
/// </summary>
public class CopperMailVO
{
    public int moreType;
    public string battle_key = string.Empty;
    public string mtitle;
    public string text;
    public string time_str;
}
