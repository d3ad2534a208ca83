/// <summary>
/// A button of the activities bar: the activity, its icon and name, the module it opens, its
/// status and whether it is the selected one.
/// </summary>
public class MoreActivityBtnValue
{
    public int id;
    public string activityName;
    public string activityIcon;
    public string moduleName;
    public int status;
    public int select;
}
