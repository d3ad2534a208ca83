/*
 * Carries one seven-day info reply: the task list with progress and finish state, plus event times
 * and opened days.
 */
using System.Collections.Generic;

public class SevenDayInfoVO
{
    public ActionResult actionResult;
    public List<SevenDayTaskVO> info;
    public string startTime;
    public string endTime;
    public int remainTime;
    public int days;
    public int type;
}

public class SevenDayTaskVO
{
    public int id;

    public int num;

    public int finish;
}
