/// <summary>
/// A story dungeon (chapter) of the dungeon list: its stars, its star boxes (change: 0 not yet
/// earned, 1 claimable, 2 claimed) and its nodes.
/// </summary>
public class FubenDungeonListVO
{
    public int dungeon_id;
    public int is_open;
    public int cur_star;
    public int all_stars;
    public int[] change;
    public DungeonNpcArmyInfoVO[] npc_info;
    public int isRedPoint;
}
