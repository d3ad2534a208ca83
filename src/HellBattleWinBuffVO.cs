/// <summary>
/// A buff on sale: attribute type (XmlNumericBaseCell id), its percent, its price in stars, and
/// cc 0 when it cannot be bought.
/// </summary>
public class HellBattleWinBuffVO
{
    public int type;
    public int value;
    public int star;
    public int cc;
}
