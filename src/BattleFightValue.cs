using System.Collections.Generic;

/// <summary>
/// Server reply of a fight (dungeon, elite, event dungeon, tower, dragon boss, report, guide):
/// win is 1 when the local player's side won; heroes is the player's army where the request does
/// not carry one, enemies the enemy waves in order.
/// </summary>
public class BattleFightValue
{
    public ActionResult actionResult;
    public int win;
    public ResourceValue[] luckyinfo;
    public List<BattleArmyValue> heroes;
    public List<BattleArmyValue>[] enemies;
}
