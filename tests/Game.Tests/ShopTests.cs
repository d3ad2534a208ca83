/*
 * Drives the shop and top-up screens through a harness given a canned player record and canned
 * server replies keyed by module and command. It then checks the labels built from those replies,
 * the requests sent on clicks and the messages shown. Open sets the shop's ShowType before showing
 * it and asserts which list request went out, so each test begins on a known tab. The guide test
 * starts from a player record with a guide step spliced in and follows the guide's step numbers
 * across a draw.
 */
using WP.Plugins;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The "12," after level is the anchor that the guide test's Replace puts step_point behind, so
    /// changing the level text breaks that test.
    /// </summary>
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"pay_money\": [30]}}";
    /// <summary>
    /// Closes actionResult but not the outer object; each reply below appends its own fields and
    /// the final brace.
    /// </summary>
    private const string Ok = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}";

    // Goods 7001 (limited, bought 5 times today, none left) and 7002; a VIP 4 pack; an ingot and a token draw.
    private static readonly string[] Replies =
    {
        "\"22,1\": " + Ok + ", \"goods\": [{\"shopid\": 7001, \"bproc\": 0, \"proc_count\": 5}, {\"shopid\": 7002, \"bproc\": 0, \"proc_count\": 0}]}",
        "\"22,2\": " + Ok + ", \"rewardinfo\": [{\"bid\": 6, \"ctype\": \"item_consume\", \"id\": 3001, \"num\": 5}]}",
        "\"22,3\": " + Ok + ", \"packs\": [{\"id\": 3305, \"isBuy\": 0}]}",
        "\"22,9\": {\"actionResult\": {\"result\": 0, \"msg\": \"VIP level too low.\"}}",
        "\"22,10\": " + Ok + ", \"list\": [{\"downtime\": 3725, \"gold_cost\": 280, \"gold_cost_ten\": 2520, \"cur_num\": \"0\"}, {\"downtime\": 0, \"gold_cost\": 0, \"gold_cost_ten\": 0, \"cur_num\": \"3\"}]}",
        "\"22,11\": " + Ok + ", \"hero_id\": 1001}",
        "\"20,3 push\": [{\"module\": 21, \"cmd\": 2, \"data\": {\"step\": 16000, \"open\": \"TreasureCollect\"}}]"
    };

    /// <summary>
    /// ShowType is set before Show because the list request asserted next depends on it: 1 gives
    /// 22,1 for goods and 2 gives 22,3 for packs.
    /// </summary>
    private static Harness Open(int showType, string tab)
    {
        Harness game = Harness.Open(null, Player, Replies);
        ModelManager.GetModel<ShopModel>().ShowType = showType;
        game.Show("Shop");
        Assert.True(game.Received(tab));
        return game;
    }

    // The price rises by 5 a purchase (10 + 5 * 5); a limited row with none left is refused here.
    [Fact]
    public void AGoodsRowBuysAndShowsTheGoodsUntilItsDailyPurchasesAreUsedUp()
    {
        using (Harness game = Open(1, "<- 22,1 {}"))
        {
            string row = "Shop/GoodsCanvas/ListContent/ShopGoodsItemRenderer";
            // Waits for the 22,1 reply to render; row 0 is shopid 7001 with proc_count 5.
            Assert.True(game.RunUntil(() => Harness.Label(row + "0/JiaGeLabel/GoldNum") == "35"));
            Assert.Equal("(Today still can buy0)", Harness.Label(row + "0/Canvas/AlsoLabel"));
            game.Click(row + "1/BuyBtn");
            // Row 1 is shopid 7002 with proc_count 0, so the buy goes out with num 1.
            Assert.True(game.Received("<- 22,2 {\"shopid\":7002,\"num\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label("RewardPopup(Clone)/List/GoodsItemRenderer0/Name") == "Silver Pouch"));
            // The exhausted row shows the refusal instead of sending a request, so the 7002
            // purchase stays the one 22,2 sent.
            game.Click(row + "0/BuyBtn");
            game.Sees("No more purchase attempts left.");
            Assert.Equal(1, game.Count("<- 22,2"));
        }
    }

    [Fact]
    public void APackShowsItsContentsAndItsPurchaseRefusalIsShown()
    {
        using (Harness game = Open(2, "<- 22,3 {}"))
        {
            string row = "Shop/PacksCanvas/ListContent/ShopPacksItemRenderer0/";
            Assert.True(game.RunUntil(() => Harness.Label(row + "Title/Label") == "VIP 4 Pack"));
            game.Click(row + "GoodsItemRenderer");
            Assert.Equal("Numbe:5", Harness.Label("Shop/PacksShow/ListContent/PacksShowItemRenderer1/NumLabel"));
            game.Click(row + "BuyBtn");
            // The 22,9 reply has result 0, and its msg is the text the next line expects on
            // screen.
            Assert.True(game.Received("<- 22,9 {\"buyVipLv\":4}"));
            game.Sees("VIP level too low.");
        }
    }

    // The guide's walkthrough from the City's Shop button through a draw to the next walkthrough.
    [Fact]
    public void TheGuideWalksThroughAnIngotDrawThatShowsTheRecruitedHero()
    {
        using (Harness game = Harness.Open(null, Player.Replace("12,", "12, \"step_point\": 9000,"), Replies))
        {
            Assert.True(game.RunUntil(() => ModelManager.GetModel<GuideModel>().Step == 16001));
            game.Click("City/AnchorBottom/Navigations/Shop");
            string draw = "Shop/PackageHeroCanvs/CenterCanvas/PackageHero";
            // A downtime of 3725 seconds reads as 1:02:05 (3600 + 120 + 5); the second entry's
            // cur_num "3" fills the owns label.
            Assert.True(game.RunUntil(() => Harness.Label(draw + "1/TimeCanvas/Label") == "1:02:05 will be free"));
            Assert.Equal("[00ff00]Currently owns：3[-]", Harness.Label(draw + "2/BottomLabel"));
            Assert.True(game.RunUntil(() => ModelManager.GetModel<GuideModel>().Step == 16004));
            game.Click(draw + "1/Image");
            Assert.True(game.Received("<- 22,11 {\"type\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label("Shop/ShopHeroShowWin(Clone)/Infomation/Hero/Name") == "Guan Yu"));
            Assert.True(game.Received("<- 21,1 {\"point\":1023}"));
            game.Click("Shop/ShopHeroShowWin(Clone)/Infomation/Close");
            // Closing the hero window moves the guide on to its next walkthrough, 17001.
            Assert.Equal(17001, ModelManager.GetModel<GuideModel>().Step);
            game.Click(draw + "2/Image");
            Assert.True(game.Received("<- 22,11 {\"type\":2}"));
        }
    }

    // A top-up already made at a price loses that row's first top-up bonus.
    [Fact]
    public void ATopUpRowReachesTheBillingSdkWhoseAnswerIsShown()
    {
        using (Harness game = Harness.Open(null, Player))
        {
            RechargePopup.Show(1, null);
            game.Run(0.2f);
            string row = "RechargePopup(Clone)/ListContent/RechargeItemRenderer";
            Assert.Equal("[FFFAAF]60[-]", Harness.Label(row + "0/Gold/RightGoldNum"));
            Assert.Equal("[FFFAAF]30[-]", Harness.Label(row + "1/Gold/RightGoldNum"));
            game.Click(row + "1/RechargeBtn");
            Assert.Equal("unpaid", Harness.Label("RechargePopup(Clone)/Tip"));
        }
    }
}
