/// <summary>
/// A treasure in the sell or strengthen list and whether the player has ticked it.
/// </summary>
public class TreasureCheckValue
{
    public TreasureValue treasure;
    public bool isSelected;
}
