using System.Reflection;

/// <summary>
/// A piece of equipment as the equipment and sell lists show it: a copy of the EquipValue with the
/// wearer's hero_id (0 when none), the count sold (num), the extra sell price and the tick of the
/// sell list (priceValue).
/// </summary>
public class CopyEquipValue : EquipItemValue
{
    public int item_id;
    public int level;
    public int hpos;
    public int hero_id;
    public int num = 1;
    public int sellPrice;
    public bool priceValue;
    public AttributeAddValue property_add = new AttributeAddValue();

    /// <summary>
    /// Takes the fields of the same name from value (an EquipValue).
    /// </summary>
    public void copy(object value)
    {
        Copy(value, this);
        HeroValue hero = hpos > 0 ? ModelManager.GetModel<GlobalModel>().GetHeroByHPos(hpos) : null;
        hero_id = hero != null ? hero.hero_id : 0;
    }

    public EquipValue GetEquipValue()
    {
        EquipValue value = new EquipValue();
        Copy(this, value);
        return value;
    }

    private static void Copy(object from, object to)
    {
        foreach (FieldInfo field in from.GetType().GetFields())
        {
            FieldInfo target = to.GetType().GetField(field.Name);
            if (target != null && target.FieldType == field.FieldType && field.GetValue(from) != null)
            {
                target.SetValue(to, field.GetValue(from));
            }
        }
    }
}
