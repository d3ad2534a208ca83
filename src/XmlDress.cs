/// <summary>
/// Dress (fashion) row. An attribute at level n is base_x + grow_x * n; the grow values are text.
/// </summary>
public class XmlDress
{
    public int id;
    public string name;
    public string quality;
    public string qualifications;
    public string head_icon;
    public string info;
    public int base_hp;
    public int base_attack;
    public int base_strength;
    public int base_physical;
    public int base_magic;
    public int base_physical_defend;
    public int base_magic_defend;
    public int base_final_damage;
    public int base_final_immune;
    public string grow_hp;
    public string grow_attack;
    public string grow_physical_defend;
    public string grow_magic_defend;
    public string grow_final_damage;
    public string grow_final_immune;
}
