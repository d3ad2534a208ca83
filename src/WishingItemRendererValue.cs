/// <summary>
/// Wishing row data: gold kept as text, and an isOld flag that is true by default.
/// </summary>
public class WishingItemRendererValue
{
    public bool isOld = true;
    public string gold;
}
