/// <summary>
/// Side of a battle: Owner is the local player's side.
/// </summary>
public enum BattleDirection
{
    Owner,
    Enemy
}
