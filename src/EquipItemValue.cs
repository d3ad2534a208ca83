/// <summary>
/// A row of the equipment bags (a copy of a held item), known by the held item's etid.
/// </summary>
public class EquipItemValue
{
    public int etid;
}
