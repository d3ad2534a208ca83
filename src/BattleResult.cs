/// <summary>
/// Outcome of a battle for the local player's side.
/// </summary>
public enum BattleResult
{
    Victory,
    Defeat
}
