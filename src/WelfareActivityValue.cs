/// <summary>
/// Plain data holder for a welfare activity's time, title and description text.
/// </summary>
public class WelfareActivityValue
{
    public string time;
    public string title;
    public string description;
}
