/// <summary>
/// An attribute bonus: type an XmlNumericBaseCell id, value its amount.
/// </summary>
public class FightingAttributeVO
{
    public int type;
    public int value;
}
