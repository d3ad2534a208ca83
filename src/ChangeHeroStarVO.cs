/// <summary>
/// The star exchange state: the XmlCollectStar row reached, the stars held and the star id.
/// </summary>
public class ChangeHeroStarVO
{
    public int starGetRewardStateAndId;
    public int hasNum;
    public int starId;
}
