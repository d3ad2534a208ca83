/// <summary>
/// A row of the dress bag: a copy of a held EquipDressValue, which GetEquipDressValue gives back.
/// </summary>
public class CopyEquipDressValue : EquipItemValue
{
    public int item_id;
    public float level;
    public int hpos;

    private EquipDressValue mValue;

    public void copy(object data)
    {
        mValue = data as EquipDressValue;
        etid = mValue.etid;
        item_id = mValue.item_id;
        level = mValue.level;
        hpos = mValue.hpos;
    }

    public EquipDressValue GetEquipDressValue()
    {
        return mValue;
    }
}
