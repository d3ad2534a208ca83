/// <summary>
/// A fighter: id, head hero (XmlHero), name and power.
/// </summary>
public class FightingUserVO
{
    public int userid;
    public int heroid;
    public string nickname;
    public int power;
}
