/// <summary>
/// Attributes of equipment from its XmlItemArm row, its level and its refine bonuses.
/// </summary>
public static class EquipHelper
{
    /// <summary>
    /// The attributes of an EquipValue at its level: base_x + grow_x * level.
    /// </summary>
    public static AttributeValue CalculateAttribute(object equip)
    {
        EquipValue value = (EquipValue)equip;
        XmlItemArm xml = XmlModel.Get<XmlItemArm>(value.item_id);
        AttributeValue attr = new AttributeValue();
        if (xml != null)
        {
            attr.hp = xml.base_hp + xml.grow_hp * value.level;
            attr.damage = xml.base_attack + xml.grow_attack * value.level;
            attr.phyDefend = xml.base_physical_defend + xml.grow_physical_defend * value.level;
            attr.magDefend = xml.base_magic_defend + xml.grow_magic_defend * value.level;
        }
        return attr;
    }

    /// <summary>
    /// CalculateAttribute plus the flat refine bonuses.
    /// </summary>
    public static AttributeValue CalculateCurrentAttribute(EquipValue value)
    {
        AttributeValue attr = CalculateAttribute(value);
        AttributeAddValue add = value.property_add;
        if (add != null)
        {
            attr.hp += add.hp_area;
            attr.damage += add.attack_area;
            attr.phyDefend += add.phy_def;
            attr.magDefend += add.mag_def;
        }
        return attr;
    }

    /// <summary>
    /// One line per attribute above 0 of an AttributeValue, e.g. "HP: +120\nAttack: +30\n".
    /// </summary>
    public static string GetBaseAttributeString(object value)
    {
        AttributeValue attr = (AttributeValue)value;
        return Line("HP", attr.hp) + Line("Attack", attr.damage) + Line("DEF", attr.phyDefend) + Line("RES", attr.magDefend);
    }

    /// <summary>
    /// The refine bonuses that are not flat attributes: the attack bonus and the damage reduction.
    /// </summary>
    public static string GetForgeAttributeString(EquipValue value)
    {
        AttributeAddValue add = value.property_add;
        if (add == null)
        {
            return string.Empty;
        }
        return Line("Attack bonus", add.attack_add) + Line("Damage reduction", add.def_reduce);
    }

    private static string Line(string name, float value)
    {
        return value > 0 ? name + ": +" + value + "\n" : string.Empty;
    }
}
