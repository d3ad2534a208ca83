/// <summary>
/// A row of yesterday's top 20 (hell_list of the rank reply); the row prefab shows it.
/// </summary>
public class HellBattleRankVO
{
}
