using System.Collections.Generic;

/// <summary>
/// The day's state: both sides (akinfo, dfinfo), ttime the seconds to the next battle (below 0 once
/// the day has ended, 0 while fighting), tact the round length (1 to 3), the battles and wins.
/// </summary>
public class FightingDayInfoVO
{
    public FightingSideVO akinfo;
    public FightingSideVO dfinfo;
    public int ttime;
    public int tact;
    public int win;
    public List<FightingBattleVO> battle;
}
