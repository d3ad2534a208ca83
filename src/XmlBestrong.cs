/// <summary>
/// "Become strong" advice row: the module (with its tab module_type) it opens.
/// </summary>
public class XmlBestrong
{
    public int id;
    public string module_name;
    public int module_type;
}
