using System.Collections.Generic;

/// <summary>
/// Server reply of a fight: win is 1 when the player's side won; heroes the player's army (where
/// the request carries none), enemies the enemy waves in order.
/// </summary>
public class BattleFightValue
{
    public ActionResult actionResult;
    public int win;
    public ResourceValue[] luckyinfo;
    public List<BattleArmyValue> heroes;
    public List<BattleArmyValue>[] enemies;
}
