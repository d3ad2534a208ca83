using System.Collections.Generic;

/// <summary>
/// The challenge's state: the stage (floor, from 0), the stars gained (total_star) and left to
/// spend (consume_star), the attribute totals (property) and the buffs on sale (tmp_property).
/// </summary>
public class HellBattleVO
{
    public int floor;
    public int total_star;
    public int consume_star;
    public List<HellBattleProperty> property;
    public List<HellBattleWinBuffVO> tmp_property;
}
