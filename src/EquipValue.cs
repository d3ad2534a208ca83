/// <summary>
/// A piece of equipment held by the player; hpos is the hero wearing it (0 when none).
/// </summary>
public class EquipValue
{
    public int etid;
    public int item_id;
    public int level;
    public int hpos;
    public AttributeAddValue property_add;
}
