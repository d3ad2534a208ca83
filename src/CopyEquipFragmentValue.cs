using BELVODOR.Common;

/// <summary>
/// A row of the fragment bag: a copy of a held EquipFragmentValue, with its sell tick.
/// </summary>
public class CopyEquipFragmentValue : EquipItemValue
{
    public int item_id;
    public int num;
    public bool priceValue;

    public void copy(object data)
    {
        EquipFragmentValue value = data as EquipFragmentValue;
        etid = value.etid;
        item_id = value.item_id;
        num = value.num;
    }
}
