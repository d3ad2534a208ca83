/// <summary>
/// A treasure held by the player; hpos is the hero wearing it (0 when none), isNew marks one gained since the data loaded.
/// </summary>
public class TreasureValue
{
    public int etid;
    public int item_id;
    public int num;
    public int level;
    public int refine;
    public int hpos;
    public bool isNew;
}
