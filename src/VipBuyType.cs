/// <summary>
/// What a paid extra attempt buys: the dungeon's pre-buy types (1 elite, 2 to 4 the event
/// dungeons) and the tower's reset (5).
/// </summary>
public enum VipBuyType
{
    LockDemonTower = 1,
    DemonTower = 2,
    GodTower = 3,
    GodTowerOneKey = 4,
    DemonTowerResetNum = 5,
}
