/// <summary>
/// Activeness chest row: its id is the activeness it needs, vitality_reward its award
/// ("bid,id,num|...").
/// </summary>
public class XmlEverydayGift
{
    public int id;
    public string vitality_reward;
}
