/// <summary>
/// A faction building: its level and its build points (cur of max needed for the next level).
/// </summary>
public class FamilyTeachInfoValue
{
    public int id;
    public string lv;
    public int cur;
    public int max;
}
