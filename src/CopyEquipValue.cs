/// <summary>
/// A piece of equipment as the equipment and sell lists show it: the EquipValue with its wearer
/// (hero_id, 0 when none), the count sold, the extra sell price and the sell tick (priceValue).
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
    /// Takes the fields of value (an EquipValue); a missing property_add keeps the one held.
    /// </summary>
    public void copy(object value)
    {
        EquipValue equip = value as EquipValue;
        etid = equip.etid;
        item_id = equip.item_id;
        level = equip.level;
        hpos = equip.hpos;
        if (equip.property_add != null)
        {
            property_add = equip.property_add;
        }
        HeroValue hero = hpos > 0 ? ModelManager.GetModel<GlobalModel>().GetHeroByHPos(hpos) : null;
        hero_id = hero != null ? hero.hero_id : 0;
    }

    public EquipValue GetEquipValue()
    {
        EquipValue value = new EquipValue();
        value.etid = etid;
        value.item_id = item_id;
        value.level = level;
        value.hpos = hpos;
        value.property_add = property_add;
        return value;
    }
}
