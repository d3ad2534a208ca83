/// <summary>
/// A dress (fashion item) held by the player; hpos is the hero wearing it (0 when none).
/// </summary>
public class EquipDressValue
{
    public int etid;
    public int item_id;
    public float level;
    public int hpos;
}
