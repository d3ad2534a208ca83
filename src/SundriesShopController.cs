/*
 * Drives the sundries shop screen. Start sizes the goods area, sets its row renderer and handler,
 * subscribes to the shop model and asks it to load. When the model reports the loaded shop, the
 * time text and the goods list are shown. A row's buy event is passed to the model with that row's
 * id.
 */
using UnityEngine;

public class SundriesShopController : Controller
{
    private ISundriesShopModel mModel;
    private GameObject mGoods;
    private UILabel mTime;
    private UISprite mGoodsBackground;
    private UIListContent mListContent;

    #region 方法

    protected override void Start()
    {
        InitView();
        InitEvent();
        base.Start();
    }

    private void InitView()
    {
        mGoods = UnityHelper.GetObject(this.transform, "Goods");
        mTime = UnityHelper.GetLabel(this.transform, "ActivityTime/Time");
        mListContent = mGoods.GetComponentInChildren<UIListContent>();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("SundriesShopGoodItemRenderer", "SundriesShop");
        mListContent.eventHandler = Handler;
        UIPanel panel = UnityHelper.Get<UIPanel>(mGoods, "ScrollView");
        Vector4 region = panel.baseClipRegion;
        // With RealHeight 960 the clip region is 430 tall and centred at -215, and the background
        // is 446 tall.
        region.w = Config.RealHeight - 530;
        region.y = -region.w / 2;
        panel.baseClipRegion = region;
        mGoodsBackground =UnityHelper.GetSprite(this.transform, "Goods/Background");
        mGoodsBackground.height =(int) (Config.RealHeight - 334 -180);
    }

    private void InitEvent()
    {
        mModel = ModelManager.GetModel("SundriesShopModel") as ISundriesShopModel;
        mModel.AddObserver(SundriesShopType.INIT_SUCCEED, OnInitSucceed);
        mModel.AddObserver(SundriesShopType.BUY_SHOP_GOODS_SUCCEED, OnBuyShopGoodsSucceed);
        mModel.DoInitialize();
    }



    private void OnInitSucceed(object data)
    {
        SundriesShopValue value = data as SundriesShopValue;
        mTime.text = "[00ff00]" + value.time_str;
        // The model builds a new collection on every load, so the list is rebound here each time.
        mListContent.DataProvider = mModel.SundriessShopGoodsListCollection;
    }

    private void OnBuyShopGoodsSucceed(object data)
    {

    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            ((IModel)mModel).RemoveObserver(SundriesShopType.INIT_SUCCEED, OnInitSucceed);
            ((IModel)mModel).RemoveObserver(SundriesShopType.BUY_SHOP_GOODS_SUCCEED, OnBuyShopGoodsSucceed);
            mModel = null;
        }
    }
    /// <summary>
    /// Only BUY_SHOP_GOODS events are acted on, and their data must be the row's
    /// SundriesShopItemValue.
    /// </summary>
    private void Handler(string type,object data)
    {
        if (type == SundriesShopType.BUY_SHOP_GOODS)
        {
            SundriesShopItemValue value = data as SundriesShopItemValue;
            mModel.DoBuyShopGoods(value.id);
        }
    }
    #endregion
}
