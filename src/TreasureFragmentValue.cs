/// <summary>
/// A stack of treasure fragments; item_id is the XmlItemTreasureFragment row.
/// </summary>
public class TreasureFragmentValue
{
    public int item_id;
    public int num;
}
