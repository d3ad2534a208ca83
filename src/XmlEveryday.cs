/// <summary>
/// Daily task row: title, the progress it needs (need_num), its award minor_reward
/// ("bid,id,num|..."), and the module (with its tab module_type) that "Go" opens.
/// </summary>
public class XmlEveryday
{
    public int id;
    public string title;
    public int need_num;
    public string minor_reward;
    public string module_name;
    public int module_type;
}
