/// <summary>
/// An event of the faction's history.
/// </summary>
public class FamilyDynamicValue
{
    public string content;
    public string time_str;
}
