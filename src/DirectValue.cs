/// <summary>
/// A stack of ordinary items in the bag; etid is the server's id of the stack, item_id the XmlItemDirect row.
/// </summary>
public class DirectValue
{
    public int etid;
    public int item_id;
    public int num;
}
