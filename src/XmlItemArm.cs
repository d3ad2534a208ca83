/// <summary>
/// Equipment row. An attribute at level n is base_x + grow_x * n (as XmlDress); the forge_*_limit fields
/// cap the refine bonuses, forge_able 0 means it cannot be refined.
/// </summary>
public class XmlItemArm
{
    public int id;
    public string name;
    public int quality;
    public int qualifications;
    public int minor_type;
    public int suit;
    public string head_icon;
    public string info;
    public int major_type;
    public int sell_type;
    public int sell_num;
    public int level_attribute;
    public int base_hp;
    public int base_attack;
    public int base_physical_defend;
    public int base_magic_defend;
    public float grow_hp;
    public float grow_attack;
    public float grow_physical_defend;
    public float grow_magic_defend;
    public int forge_able;
    public string forge_hp_limit;
    public string forge_atk_limit;
    public string forge_physical_defend_limit;
    public string forge_magic_defend_limit;
    public string forge_atklast_limit;
    public string forge_deflast_limit;
}
