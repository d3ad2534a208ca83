/// <summary>
/// The shop: the tab the Shop screen opens on (ShowType). The shop screen and its requests are not
/// in the code; the guide observes this model's "Tear_package_hero" and "Show_hero".
/// </summary>
public class ShopModel : Model
{
    public int ShowType;
}
