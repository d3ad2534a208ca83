/*
 * Shows a recruited hero over a parent transform: its card, plus one star per quality level. Show
 * only instantiates the window and stores the hero, and Start builds the contents afterwards, so
 * the hero is always set before it is read.
 */
using UnityEngine;

/// <summary>
/// The recruited hero over the shop: its card "Infomation/Hero", a star for each quality level
/// "Infomation/Stars", and "Infomation/Close".
/// </summary>
public class ShopHeroShowWin : MonoBehaviour
{
    private XmlHero mHero;

    public static void Show(XmlHero hero, Transform parent)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtModule("ShopHeroShowWin", "Shop")) as GameObject;
        // With false, the window keeps its local layout under the parent rather than its world
        // position.
        go.transform.SetParent(parent, false);
        go.GetComponent<ShopHeroShowWin>().mHero = hero;
    }

    private void Start()
    {
        UnityHelper.Get<UIShopHeroItemRender>(transform, "Infomation/Hero").Data = mHero;
        UIListContent stars = UnityHelper.Get<UIListContent>(transform, "Infomation/Stars");
        stars.ItemRenderer = AssetManager.LoadAtModule("ShopStarItemRenderer", "Shop");
        ListCollection delays = new ListCollection();
        // Each star's data is its start delay; quality 3 gives 0, 0.2 and 0.4 seconds, so the
        // stars appear one after another.
        for (int i = 0; i < mHero.quality; i++)
        {
            delays.Add(0.2f * i);
        }
        stars.DataProvider = delays;
        EventDelegate.Add(UnityHelper.GetButton(transform, "Infomation/Close").onClick, OnClose);
    }

    private void OnClose()
    {
        Destroy(gameObject);
    }
}
