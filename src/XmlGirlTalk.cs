/// <summary>
/// A line the tasks screen's girl says; girl_weight is how often it is picked.
/// </summary>
public class XmlGirlTalk
{
    public int id;
    public string girl_dialogue;
    public int girl_weight;
}
