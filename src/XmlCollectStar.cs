/// <summary>
/// Star exchange row: the reward for stars (reward1) or for stars and gold (reward2), "bid,id,num".
/// </summary>
public class XmlCollectStar
{
    public int id;
    public string reward1;
    public string reward2;
}
