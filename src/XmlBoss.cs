/// <summary>
/// A dragon of the faction's Dragonlord fight: its hero (dragon_id), the damage tiers (damage_need)
/// with the reward of each ("bid,id,num" in damage_lv), both '|'-separated, and the best reward
/// ("bid,id,num|...", drop_max).
/// </summary>
public class XmlBoss
{
    public string id;
    public int dragon_id;
    public string damage_need;
    public string damage_lv;
    public string drop_max;
}
