/// <summary>
/// An attribute total of the challenge: type an XmlNumericBaseCell id, value its percent.
/// </summary>
public class HellBattleProperty
{
    public int type;
    public int value;
}
