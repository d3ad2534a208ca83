/// <summary>
/// A dragon of the Dragonlord fight: its hero (dragon_id), the damage tiers (damage_need) with their
/// rewards (damage_lv) and the best reward (drop_max).
/// </summary>
public class XmlBoss
{
    public string id;
    public int dragon_id;
    public string damage_need;
    public string damage_lv;
    public string drop_max;
}
