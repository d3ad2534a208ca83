/// <summary>
/// A genuine (qi) held by the player; hpos is the hero it is set on (0 when none), position its slot 1-8.
/// </summary>
public class GenuineValue
{
    public int etid;
    public int item_id;
    public int level;
    public int hpos;
    public int position;
}
