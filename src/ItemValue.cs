/// <summary>
/// An item of a drop list: type is the kind code (as ResourceValue.bid), id its row, count the amount.
/// </summary>
public class ItemValue
{
    public int type;
    public int id;
    public int count;
}
