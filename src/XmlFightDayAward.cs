/// <summary>
/// Win-count reward row: info the caption, award two "bid,id,num" entries split by '|'.
/// </summary>
public class XmlFightDayAward
{
    public int id;
    public string info;
    public string award;
}
