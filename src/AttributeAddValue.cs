/// <summary>
/// The refine (forge) bonuses of a piece of equipment: flat hp, attack, physical and magic defence,
/// and the attack bonus and damage reduction.
/// </summary>
public class AttributeAddValue
{
    public int hp_area;
    public int attack_area;
    public int phy_def;
    public int mag_def;
    public int attack_add;
    public int def_reduce;
}
