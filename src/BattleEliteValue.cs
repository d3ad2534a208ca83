using System.Collections.Generic;

/// <summary>
/// An elite dungeon fight and the player's army.
/// </summary>
public class BattleEliteValue
{
    public int eliteID;
    public List<BattleArmyValue> heroes;
}
