/// <summary>
/// Hero row. list_attribute is "attributeId,value" then the ':'-separated costs of the hero
/// collection bonus; union the '|'-separated XmlUnion ids of the hero.
/// </summary>
public class XmlHero
{
    public int id;
    public string name;
    public int quality;
    public string qualifications;
    public string race;
    public int gender;
    public string head_icon;
    public string body_img;
    public string halflen_img;
    public int show_cardbox;
    public string info;
    public int sell_num;
    public string list_attribute;
    public string union;
}
