/*
 * Data shapes for the sundries shop: the loaded payload with its time text and rows, each row's
 * price, counts and rewards, and the shared event names.
 */
using System.Collections.Generic;

public class SundriesShopItemValue
{
    public int id;
    public int gold;
    public int hnum;
    public int pnum;
    public List<ResourceValue> list;
}

public class SundriesShopType
{
    public const string INIT_SUCCEED = "InitSucceed";
    public const string BUY_SHOP_GOODS_SUCCEED = "BuyShopGoodsSucceed";
    public const string BUY_SHOP_GOODS = "BuyShopGoods";
}

public class SundriesShopValue
{
    public string time_str;
    public List<SundriesShopItemValue> listInfo;
}
