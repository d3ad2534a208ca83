// A row of yesterday's top 20 (hell_list of the rank reply 33,2): the place, the player, and the
// floor and stars reached.
public class HellBattleRankVO
{
    public int order;
    public string nickname;
    public int level;
    public int floor;
    public int total_star;
}
