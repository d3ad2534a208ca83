using System.Collections.Generic;

/// <summary>
/// An event dungeon fight and the player's army.
/// </summary>
public class BattleActivityDungeonValue
{
    public int dungeonID;
    public List<BattleArmyValue> heroes;
}
