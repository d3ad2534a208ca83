/// <summary>
/// Dungeon node row: its daily fights, its rewards, and what beating it opens (the next node, the
/// next chapter, the next elite dungeon).
/// </summary>
public class XmlStronghold
{
    public int id;
    public string name;
    public int fight_times;
    public int coins;
    public int general_soul;
    public int next_stronghold;
    public int next_mission_id;
    public int next_elite_dungeon_id;
}
