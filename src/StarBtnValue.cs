/// <summary>
/// A star (quality) button of the batch sell window and whether it is chosen.
/// </summary>
public class StarBtnValue
{
    public int quality;
    public bool select;
}
