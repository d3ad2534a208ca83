/// <summary>
/// Exploration event row: type_id an ExploreEventValue.EventType, the monster's power and, for a
/// fight, the boss image and quality shown for the enemy.
/// </summary>
public class XmlExploreCase
{
    public int id = 0;
    public string name;
    public int type_id = 0;
    public string case_dec;
    public string mon_power;
    public string boss_img;
    public int quality = 0;
}
