/// <summary>
/// An item stack in the sell list and whether the player has ticked it.
/// </summary>
public class DirectCheckValue
{
    public DirectValue direct;
    public bool isSelected;
}
