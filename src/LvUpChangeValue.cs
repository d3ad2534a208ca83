/// <summary>
/// One stat line of an upgrade, before and after.
/// </summary>
public class LvUpChangeValue
{
    public string beforeStr;
    public string afterStr;
}
