using BELVODOR.Common;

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

    // The value class of the kind ctype names, the resource itself, or null for a kind without one.
    public object ToValue()
    {
        switch (ctype)
        {
            case "item":
                EquipValue equip = new EquipValue();
                equip.item_id = id;
                equip.level = 1;
                return equip;
            case "item_freagment":
                EquipFragmentValue fragment = new EquipFragmentValue();
                fragment.item_id = id;
                fragment.num = num;
                return fragment;
            case "treasure":
                TreasureValue treasure = new TreasureValue();
                treasure.item_id = id;
                treasure.num = num;
                return treasure;
            case "treasure_freagment":
                TreasureFragmentValue treasureFragment = new TreasureFragmentValue();
                treasureFragment.item_id = id;
                treasureFragment.num = num;
                return treasureFragment;
            case "dress":
                EquipDressValue dress = new EquipDressValue();
                dress.item_id = id;
                dress.level = 1;
                return dress;
            case "item_consume":
                DirectValue direct = new DirectValue();
                direct.item_id = id;
                direct.num = num;
                return direct;
            case "hero":
                HeroValue hero = new HeroValue();
                hero.hero_id = id;
                hero.hero_level = 1;
                hero.hero_name = string.Empty;
                return hero;
            case "resource":
                return this;
        }
        return null;
    }

    // ToValue of the kind bid names; a bid of no kind leaves ctype as it is.
    public object ToValueByBID()
    {
        if (bid > 0 && bid < mTypes.Length)
        {
            ctype = mTypes[bid];
        }
        return ToValue();
    }
}
