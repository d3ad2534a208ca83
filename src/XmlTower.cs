/// <summary>
/// Tower floor row: its boss (cover_npc), background, base rewards (silver then soul), special
/// reward (special 1), special_1 2 for a floor not yet open.
/// </summary>
public class XmlTower
{
    public int tower_floor;
    public string tower_name;
    public string bg_show;
    public string victory_judge_desc;
    public string base_rewards;
    public int cover_npc;
    public int special;
    public int special_1;
    public string special_rewards;
}
