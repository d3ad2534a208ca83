/// <summary>
/// A reward or goods entry as the server and the tables give it: bid is the kind code (1 equipment,
/// 2 equipment fragment, 3 treasure, 4 treasure fragment, 5 dress, 6 item, 7 hero, 8 hero fragment,
/// 9 resource), ctype the same kind by name, id the row of the kind's table and num the amount.
/// </summary>
public class ResourceValue
{
    public string ctype;
    public int id;
    public int num;
    public int bid;

    private static readonly string[] mTypes = { null, "item", "item_freagment", "treasure", "treasure_freagment", "dress", "item_consume", "hero", "hero_fragment", "resource" };

    /// <summary>
    /// The value class of the kind ctype names (DirectValue, EquipValue, HeroValue...), a resource
    /// itself, or null for a kind that has no value class.
    /// </summary>
    public object ToValue()
    {
        switch (ctype)
        {
            case "item":
                return new EquipValue { item_id = id, level = 1 };
            case "item_freagment":
                return new BELVODOR.Common.EquipFragmentValue { item_id = id, num = num };
            case "treasure":
                return new TreasureValue { item_id = id, num = num };
            case "treasure_freagment":
                return new TreasureFragmentValue { item_id = id, num = num };
            case "dress":
                return new EquipDressValue { item_id = id, level = 1 };
            case "item_consume":
                return new DirectValue { item_id = id, num = num };
            case "hero":
                return new HeroValue { hero_id = id, hero_level = 1, hero_name = string.Empty };
            case "resource":
                return this;
        }
        return null;
    }

    /// <summary>
    /// ToValue of the kind bid names; ctype is set from bid.
    /// </summary>
    public object ToValueByBID()
    {
        ctype = bid > 0 && bid < mTypes.Length ? mTypes[bid] : null;
        return ToValue();
    }
}
