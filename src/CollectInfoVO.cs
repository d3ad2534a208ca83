/// <summary>
/// One equipment or treasure collection bonus and whether the player has activated it.
/// </summary>
public class CollectInfoVO
{
    public int id;
    public string type;
    public int level;
    public string buff;
    public string need_num;
    public string sliver;
    public int activate;
}
