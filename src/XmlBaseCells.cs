/// <summary>
/// Bag types: whether items of a type stack. Keyed by the type (bid).
/// </summary>
public class XmlBagBaseCell
{
    public int id;
    public int stacking;
}

/// <summary>
/// Attribute kinds: num_type 1 is a flat value, 2 a percentage.
/// </summary>
public class XmlNumericBaseCell
{
    public uint id;
    public int num_type;
    public string display;
    public string display_st;
}

/// <summary>
/// Resources such as currencies: name and icon.
/// </summary>
public class XmlResourceBaseCell
{
    public int id;
    public string name;
    public string head_icon;
}
