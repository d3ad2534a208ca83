/// <summary>
/// A Demon Seal Tower fight on one floor.
/// </summary>
public class BattleTowerValue
{
    public int floor;
}
