/// <summary>
/// Carries one broadcast text string for a wishing list item renderer.
/// </summary>
public class WishingBoardcastItemRendererValue
{
    public string boardcast;
}
