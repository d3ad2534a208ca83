/// <summary>
/// A node (stronghold) of a story dungeon: whether it is shown and beaten, the best difficulty
/// beaten (degree 1 to 3) and the fights used today.
/// </summary>
public class DungeonNpcArmyInfoVO
{
    public int npc_id;
    public int show;
    public int is_beat;
    public int degree;
    public int fight;
    public bool isPlay;
}
