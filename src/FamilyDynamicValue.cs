/// <summary>
/// A faction history entry: its text and its time string.
/// </summary>
public class FamilyDynamicValue
{
    public string content;
    public string time_str;
}
