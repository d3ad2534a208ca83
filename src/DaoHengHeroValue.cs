/// <summary>
/// One hero of the hero collection bonus (DaoHeng): whether the player has it and has activated it.
/// </summary>
public class DaoHengHeroValue
{
    public int hero_id;
    public int quality;
    public string buff;
    public int need_num;
    public int sliver;
    public int is_have;
    public int activate;
}
