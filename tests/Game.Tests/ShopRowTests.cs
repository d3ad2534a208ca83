using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shop, top-up and VIP rows have no screen in the code: each is filled here as its list would
// fill it, in a list under the UI root named after the module.
public class ShopRowTests
{
    private readonly List<KeyValuePair<string, object>> mEvents = new List<KeyValuePair<string, object>>();

    private static Harness Open(string payMoney = "[]")
    {
        return Harness.Open(null, "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"pay_money\": " + payMoney + "}}");
    }

    private void List(Harness game, string prefab, params object[] rows)
    {
        GameObject screen = new GameObject("Shop");
        screen.transform.SetParent(GameObject.Find("GameManager").transform.Find("UIRoot"), false);
        UIListContent list = screen.AddComponent<UIListContent>();
        list.ItemRenderer = AssetManager.LoadAtModule(prefab, "Shop");
        list.eventHandler = (type, data) => mEvents.Add(new KeyValuePair<string, object>(type, data));
        list.DataProvider = new ListCollection(rows);
        game.Run(0.2f);
    }

    // Goods limited to 5 a day: the price rises by 5 a purchase (10 + 3 * 5); none left is refused here.
    [Theory]
    [InlineData(2, "(Today still can buy2)")]
    [InlineData(0, "(Today still can buy0)")]
    public void AGoodsRowShowsItsPriceAndBuysWhileAttemptsAreLeft(int left, string shown)
    {
        using (Harness game = Open())
        {
            List(game, "ShopGoodsItemRenderer", new ShopGoodsValue { shopid = 7001, bproc = left, proc_count = 3 });
            Assert.Equal("25", Harness.Label("Shop/ShopGoodsItemRenderer0/JiaGeLabel/GoldNum"));
            Assert.Equal(shown, Harness.Label("Shop/ShopGoodsItemRenderer0/Canvas/AlsoLabel"));
            Assert.Equal("[883600]Five silver pouches.[-]", Harness.Label("Shop/ShopGoodsItemRenderer0/Canvas/GoodsInfoLabel"));
            Assert.Equal("Silver Pouch", Harness.Label("Shop/ShopGoodsItemRenderer0/GoodsItemRenderer/Name"));
            game.Click("Shop/ShopGoodsItemRenderer0/BuyBtn");
            Assert.Equal(left > 0, mEvents.Exists(e => e.Key == "Buy_goods"));
            Assert.Equal(left == 0, game.RunUntil(() => Harness.Shows("No more purchase attempts left."), 1f));
        }
    }

    [Fact]
    public void APackRowBuysItsVipLevelAndOpensItsContents()
    {
        using (Harness game = Open())
        {
            XmlItemShop pack = XmlModel.Get<XmlItemShop>(3305);
            List(game, "ShopPacksItemRenderer", new ShopPacksValue { item = pack, isBuy = 0 }, new ShopPacksValue { item = pack, isBuy = 1 });
            Assert.Equal("VIP 4 Pack", Harness.Label("Shop/ShopPacksItemRenderer0/Title/Label"));
            Assert.Equal("400", Harness.Label("Shop/ShopPacksItemRenderer0/YuanJiaLabel/GoldNum"));
            Assert.Equal("200", Harness.Label("Shop/ShopPacksItemRenderer0/XianJiaLabel/GoldNum"));
            Assert.Equal("Bought", Harness.Label("Shop/ShopPacksItemRenderer1/BuyBtn/Label"));
            game.Click("Shop/ShopPacksItemRenderer0/BuyBtn");
            Assert.Equal(4, (int)((ASObject)mEvents.Find(e => e.Key == "Buy_packs").Value)["buyVipLv"]);
            game.Click("Shop/ShopPacksItemRenderer0/GoodsItemRenderer");
            Assert.Same(pack, mEvents.Find(e => e.Key == "Open_packs_show").Value);
        }
    }

    [Theory]
    [InlineData("6,3001,5", "[883600]Open it for silver.[-]", "Numbe:5")]
    [InlineData("7,1001,1", "[883600]A general of peerless loyalty.[-]", "Numbe:1")]
    public void APackContentRowShowsTheGoodsAndTheirNumber(string goods, string info, string number)
    {
        using (Harness game = Open())
        {
            List(game, "PacksShowItemRenderer", goods);
            Assert.Equal(info, Harness.Label("Shop/PacksShowItemRenderer0/GoodsInfoLabel"));
            Assert.Equal(number, Harness.Label("Shop/PacksShowItemRenderer0/NumLabel"));
        }
    }

    // An ingot draw counts down to its free draw; a token draw shows the tokens owned.
    [Theory]
    [InlineData(3725, 280, "1:02:05 will be free", "Good_hero_tear")]
    [InlineData(0, 0, "Free for this Summon", "Item_hero_tear")]
    public void AHeroDrawRowShowsItsCostAndDraws(int downtime, int cost, string time, string draw)
    {
        using (Harness game = Open())
        {
            List(game, "PackageHeroItemRenderer", new ShopValue { downtime = downtime, gold_cost = cost, gold_cost_ten = cost * 9, cur_num = "3" });
            Assert.Equal(time, Harness.Label("Shop/PackageHeroItemRenderer0/TimeCanvas/Label"));
            Assert.Equal(cost > 0 ? "Summon 10 Draw 10 \ngrants 1 orange card." : "[00ff00]Currently owns：3[-]", Harness.Label("Shop/PackageHeroItemRenderer0/BottomLabel"));
            game.Click("Shop/PackageHeroItemRenderer0/Image");
            Assert.Equal(draw, mEvents[0].Key);
        }
    }

    [Fact]
    public void AHeroCardShowsTheHeroAndOpensItsDetails()
    {
        using (Harness game = Open())
        {
            GameObject card = Object.Instantiate(AssetManager.LoadAtModule("ShopHeroItemRender", "Shop")) as GameObject;
            card.name = "ShopHeroItemRender";
            card.transform.SetParent(GameObject.Find("GameManager").transform.Find("UIRoot"), false);
            card.GetComponent<UIShopHeroItemRender>().Data = XmlModel.Get<XmlHero>(1001);
            game.Run(0.2f);
            Assert.Equal("Guan Yu", Harness.Label("ShopHeroItemRender/Name"));
            Assert.Equal("hero_frame_4", Harness.Find("ShopHeroItemRender/Border").GetComponent<UISprite>().spriteName);
            game.Click("ShopHeroItemRender");
            game.Sees("A general of peerless loyalty.");
        }
    }

    // The first top-up bonus (gave_num2) shows until a top-up of that price was made.
    [Theory]
    [InlineData("[]", "[FFFAAF]60[-]", true)]
    [InlineData("[30]", "[FFFAAF]30[-]", false)]
    public void ATopUpRowShowsItsBonusAndTopsUp(string payMoney, string bonus, bool limited)
    {
        using (Harness game = Open(payMoney))
        {
            XmlCharge charge = new XmlCharge { id = 1, price = 30, coins_num = "300", gave_num = "30", gave_num2 = 60 };
            List(game, "RechargeItemRenderer", charge);
            Assert.Equal("[351600]30Yuan[-]", Harness.Label("Shop/RechargeItemRenderer0/PriceLabel"));
            Assert.Equal("[FFFAAF]300[-]", Harness.Label("Shop/RechargeItemRenderer0/Gold/LeftGoldNum"));
            Assert.Equal(bonus, Harness.Label("Shop/RechargeItemRenderer0/Gold/RightGoldNum"));
            Assert.Equal(limited, Harness.Find("Shop/RechargeItemRenderer0/LimitedLabel") != null);
            game.Click("Shop/RechargeItemRenderer0/RechargeBtn");
            Assert.Same(charge, mEvents.Find(e => e.Key == "Go_recharge").Value);
        }
    }

    [Theory]
    [InlineData(3, "b_vip_3", "")]
    [InlineData(12, "b_vip_1", "b_vip_2")]
    public void AVipRowShowsTheLevelDigitsAndThePrivileges(int level, string first, string second)
    {
        using (Harness game = Open())
        {
            List(game, "VipPrivilegeItemRenderer", new VipPrivilegeValue { vip_level = level, vip_info = "Daily sweeps +10" });
            Assert.Equal(first, Harness.Find("Shop/VipPrivilegeItemRenderer0/From/Vip/VipNum1").GetComponent<UISprite>().spriteName);
            Assert.Equal(second, Harness.Find("Shop/VipPrivilegeItemRenderer0/From/Vip/VipNum2").GetComponent<UISprite>().spriteName);
            Assert.Equal("Daily sweeps +10", Harness.Label("Shop/VipPrivilegeItemRenderer0/From/InfoLabel"));
        }
    }
}
