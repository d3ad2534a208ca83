/// <summary>
/// The price of buying a node's attempts again: attempts, gold and purchases made.
/// </summary>
public class DungeonGoldBuyFightData
{
    public int num;
    public int gold;
    public int proc_count;
}
