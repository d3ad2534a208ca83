/// <summary>
/// A change one fight step makes to one card.
/// </summary>
public class BattleActionValue
{
}
