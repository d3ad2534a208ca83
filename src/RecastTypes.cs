/// <summary>
/// The kinds of goods the recast screen picks from, numbered as ResourceValue.bid numbers them.
/// </summary>
public enum MajorType
{
    EQUIP = 1,
    TREASURE = 3,
    FASHIONS = 5,
    HERO = 7,
}

/// <summary>
/// ResourceValue.bid of the goods the recast returns or takes.
/// </summary>
public enum EquipType
{
    EQUIP = 1,
    TREASURE = 3,
    DRESS = 5,
    SILVER = 9,
}

/// <summary>
/// The "type" of a recast request (26,4).
/// </summary>
public enum RecastType
{
    HERO = 1,
    EQUIP = 2,
    TREASURE = 3,
    DRESS = 4,
}
