/// <summary>
/// A row of the dungeon star ranking (type 1 for the listed rows).
/// </summary>
public class FubenOrderListVO
{
    public int order;
    public int cuser_id;
    public string name;
    public int level;
    public int hero_id;
    public int battle_num;
    public int star;
    public int max_fuben_id;
    public int type;
}
