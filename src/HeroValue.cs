/// <summary>
/// A hero owned by the player. htid is the server's id of this hero, hero_id the XmlHero row; hpos 1-6 is
/// the line-up, 7-12 the partners and 0 the reserve.
/// </summary>
public class HeroValue
{
    public int htid;
    public int hero_id;
    public string hero_name;
    public int hero_level;
    public int relive_level;
    public int hpos;
    public int form_id;
}
