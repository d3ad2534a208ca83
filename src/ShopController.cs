/*
 * Runs the shop screen's three tabs of hero draws, goods and packs, all of which show data that
 * ShopModel delivers through notifications. A tab press shows its canvas and asks the model for
 * that tab's data, and the reply later fills the canvas through the matching observer. All three
 * lists and the draw renderers report to OnEvent, which turns clicks into purchases, recruits or
 * the pack preview. A recruit reply reaches OnShowHero, which opens ShopHeroShowWin over the shop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The shop (module "Shop"): tabs "Menu/TabHero", "Menu/TabGoods", "Menu/TabPacks" (ShopModel.ShowType
/// 0, 1, 2 opens one), the pack contents "PacksShow" and the recruited hero (ShopHeroShowWin).
/// </summary>
public class ShopController : Controller
{
    private ShopModel mModel;
    private GameObject mHeroCanvas;
    private GameObject mGoodsCanvas;
    private GameObject mPacksCanvas;
    private GameObject mPacksShow;
    private UIListContent mGoods;
    private UIListContent mPacks;
    private UIListContent mPacksShowList;

    protected override void Start()
    {
        mHeroCanvas = UnityHelper.GetObject(transform, "PackageHeroCanvs");
        mGoodsCanvas = UnityHelper.GetObject(transform, "GoodsCanvas");
        mPacksCanvas = UnityHelper.GetObject(transform, "PacksCanvas");
        mPacksShow = UnityHelper.GetObject(transform, "PacksShow");
        mPacksShow.SetActive(false);
        // All three lists share OnEvent as their event handler, so each click of a list row
        // arrives there tagged by its event type.
        mGoods = List("GoodsCanvas/ListContent", "ShopGoodsItemRenderer");
        mPacks = List("PacksCanvas/ListContent", "ShopPacksItemRenderer");
        mPacksShowList = List("PacksShow/ListContent", "PacksShowItemRenderer");
        // The pack preview panel starts hidden and is shown only by an "Open_packs_show" event.
        EventDelegate.Add(UnityHelper.GetButton(transform, "PacksShow/Close").onClick, delegate { mPacksShow.SetActive(false); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "Menu/TabHero").onClick, delegate { ShowTab(0); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "Menu/TabGoods").onClick, delegate { ShowTab(1); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "Menu/TabPacks").onClick, delegate { ShowTab(2); });

        mModel = ModelManager.GetModel<ShopModel>();
        mModel.AddObserver("Tear_package_hero", OnDraws);
        mModel.AddObserver("Show_hero", OnShowHero);
        mModel.AddObserver("Shop_goods", OnGoods);
        mModel.AddObserver("Shop_packs", OnPacks);
        // The requested tab is opened once and ShowType goes back to 0, so a later opening starts
        // on the hero tab unless a caller sets it again.
        ShowTab(mModel.ShowType);
        mModel.ShowType = 0;
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            // The same method groups are passed as in Start; delegates built from the same method
            // and target compare equal, so these calls remove the observers that Start added.
            mModel.RemoveObserver("Tear_package_hero", OnDraws);
            mModel.RemoveObserver("Show_hero", OnShowHero);
            mModel.RemoveObserver("Shop_goods", OnGoods);
            mModel.RemoveObserver("Shop_packs", OnPacks);
            mModel = null;
        }
    }

    private UIListContent List(string path, string renderer)
    {
        UIListContent list = UnityHelper.Get<UIListContent>(transform, path);
        list.ItemRenderer = Load(renderer);
        list.eventHandler = OnEvent;
        return list;
    }

    private void ShowTab(int type)
    {
        // Exactly one canvas is visible for types 0 to 2; any other value hides all three and
        // sends no request.
        mHeroCanvas.SetActive(type == 0);
        mGoodsCanvas.SetActive(type == 1);
        mPacksCanvas.SetActive(type == 2);
        switch (type)
        {
            case 0:
                // The canvas fills only when the reply comes back through the matching observer:
                // draws arrive at OnDraws, goods at OnGoods and packs at OnPacks.
                mModel.DoGetDraws();
                break;
            case 1:
                mModel.DoGetGoods();
                break;
            case 2:
                mModel.DoGetPacks();
                break;
        }
    }

    // PackageHero1 is the ingot draw, PackageHero2 the token draw.
    private void OnDraws(object data)
    {
        IList draws = data as IList;
        // Draw i fills the renderer "PackageHero" + (i + 1); a list of two fills PackageHero1 and
        // then PackageHero2.
        for (int i = 0; i < draws.Count; i++)
        {
            UIPackageHeroItemRenderer draw = UnityHelper.Get<UIPackageHeroItemRenderer>(mHeroCanvas, "CenterCanvas/PackageHero" + (i + 1));
            // The renderer's handler is set each time the draws arrive, so its clicks reach
            // OnEvent just like the list rows.
            draw.eventHandler = OnEvent;
            draw.Data = draws[i];
        }
    }

    private void OnShowHero(object data)
    {
        ShopHeroShowWin.Show(data as XmlHero, transform);
    }

    private void OnGoods(object data)
    {
        mGoods.DataProvider = data as ListCollection;
    }

    private void OnPacks(object data)
    {
        mPacks.DataProvider = data as ListCollection;
    }

    private void OnEvent(string type, object data)
    {
        switch (type)
        {
            case "Buy_goods":
                mModel.DoBuyGoods((data as ShopGoodsValue).shopid);
                break;
            case "Buy_packs":
                // The row's data object is sent as the request as it stands.
                mModel.DoBuyPack(data as ASObject);
                break;
            case "Open_packs_show":
                // The second comma-separated field of goods_show is read as the XmlItemDirect id;
                // "a,501" gives 501.
                XmlItemDirect pack = XmlModel.Get<XmlItemDirect>(int.Parse((data as XmlItemShop).goods_show.Split(',')[1]));
                mPacksShow.SetActive(true);
                // Each '|'-separated entry of the pack's preview becomes one row of the preview
                // list.
                mPacksShowList.DataProvider = new ListCollection(pack.preview.Split('|'));
                break;
            case "Good_hero_tear":
                // The ingot draw sends recruit type 1 and the token draw sends type 2; the reply
                // opens the hero window and requests the draws again.
                mModel.DoRecruit(1);
                break;
            case "Item_hero_tear":
                mModel.DoRecruit(2);
                break;
        }
    }
}
