/// <summary>
/// Hero level-up record; lv starts with 150 entries, all zero until they are filled.
/// </summary>
public class XmlHeroLevelUp
{
    public int id = 0;
    public string name;
    public int[] lv = new int[150];
}
