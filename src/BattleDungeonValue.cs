using System.Collections.Generic;

/// <summary>
/// A story dungeon fight: the node (npcID) of the dungeon, its difficulty (armyType) and the
/// player's army.
/// </summary>
public class BattleDungeonValue
{
    public int dungeonID;
    public int npcID;
    public int armyType;
    public List<BattleArmyValue> heroes;
}
