/// <summary>
/// One difficulty (1 easy, 2 normal, 3 hard) of a dungeon node, as its card shows it.
/// </summary>
public class NodeDifficultyData
{
    public int difficultyId;
    public string getStarDesc;
    public int soulNum;
    public int silverNum;
    public bool isBeat;
    public bool isOpen;
    public bool isDisplay;
    public int fightCount;
}
