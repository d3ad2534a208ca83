/// <summary>
/// Treasure row. base_attribute and grow_attribute are ','-separated "attributeId:value" (the
/// XmlNumericBaseCell ids); the value at level n is base + grow * n.
/// </summary>
public class XmlItemTreasure
{
    public int id;
    public string name;
    public int quality;
    public int qualifications;
    public int minor_type;
    public string head_icon;
    public string info;
    public int sell_able;
    public int sell_num;
    public string base_attribute;
    public string grow_attribute;
}
