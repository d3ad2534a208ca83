/// <summary>
/// One VIP level and the text of its privileges.
/// </summary>
public class VipPrivilegeValue
{
    public int vip_level;
    public string vip_info;
}
