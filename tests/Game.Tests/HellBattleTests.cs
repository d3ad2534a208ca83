using Xunit;

public class HellBattleTests
{
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";

    private static string Player(int wood = 0)
    {
        return "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}, \"direct\": [{\"etid\": 1, \"item_id\": 12093, \"num\": " + wood + "}]}";
    }

    // Two goods and, for the hell store, FCOUNT free refreshes.
    private static string Goods(int fcount = 1)
    {
        return "{" + Ok + ", \"shopList\": [{\"sid\": 1, \"bid\": 6, \"id\": 3001, \"num\": 2, \"has\": 0}, {\"sid\": 2, \"bid\": 1, \"id\": 2001, \"num\": 1, \"has\": 0}], \"ctime\": 60, \"fcount\": " + fcount + "}";
    }

    // The stage: two attribute totals, three buffs (the last not for sale), two star tiers.
    private static string Stage(int top)
    {
        return "{" + Ok + ", \"floor\": 1, \"total_star\": 9, \"consume_star\": 7, \"property\": [{\"type\": 11, \"value\": 10}], "
            + "\"tmp_property\": [{\"type\": 11, \"value\": 3, \"star\": 3, \"cc\": 1}, {\"type\": 12, \"value\": 6, \"star\": 6, \"cc\": 2}, {\"type\": 16, \"value\": 9, \"star\": 15, \"cc\": 0}], "
            + "\"hell_id\": 2, \"silver\": 5000, \"reward\": {\"section_star\": 9, \"reward\": [{\"star\": 3, \"reward\": [{\"ctype\": \"item_consume\", \"bid\": 6, \"id\": 3001, \"num\": 2}]}, "
            + "{\"star\": 9, \"reward\": [{\"ctype\": \"item\", \"bid\": 1, \"id\": 2001, \"num\": 1}]}]}, \"is_top\": " + top + "}";
    }

    private static Harness Open(string module, string request, string player, params string[] entries)
    {
        Harness game = Harness.Open(module, player, entries);
        Assert.True(game.Received(request));
        game.Run(0.5f);
        return game;
    }

    private static string Price(int index)
    {
        string cell = ModuleManager.Current.name + "/Goods/Grid/#" + index + "/ItemPrice/";
        return Harness.Label(cell + "Price") + " " + Harness.Find(cell + "TypeIcon").GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void TheHellStoreShowsItsGoodsWithTheirPricesAndIcons()
    {
        using (Harness game = Open("HellStore", "<- 33,10", Player(), "\"33,10\": " + Goods()))
        {
            Assert.Equal("Hell Merchant", Harness.Label("HellStore/Title"));
            Assert.Equal("20 daoju_yanghun", Price(0));
            Assert.Equal("50 daoju_05", Price(1));
            Assert.Equal("Free refresh:[00FF00]1[-] times", Harness.Label("HellStore/RefreshTime"));
            Assert.True(game.RunUntil(() => Harness.Label("HellStore/RefreshCountDown") == "Time till next free refresh：[00FF00]00:01:00[-]"));
        }
    }

    [Fact]
    public void WithoutFreeRefreshesTheRefreshTextCountsTheWood()
    {
        using (Harness game = Open("HellStore", "<- 33,10", Player(35), "\"33,10\": " + Goods(0)))
        {
            Assert.Equal("[FF7F24]Psyche Wood can refresh[-][00FF00]3[-][FF7F24] times[-]", Harness.Label("HellStore/RefreshTime"));
        }
    }

    [Fact]
    public void BuyingAndRefreshingInTheHellStoreSendTheirRequestsAndReopen()
    {
        using (Harness game = Open("HellStore", "<- 33,10", Player(), "\"33,10\": " + Goods(), "\"33,11\": {" + Ok + "}", "\"33,12\": {" + Ok + "}"))
        {
            game.Click("HellStore/Goods/Grid/#1/Buy");
            Assert.True(game.Received("<- 33,11 {\"sid\":2,\"id\":2001}"));
            game.Sees("Exchanged successfully.");
            Assert.True(game.RunUntil(() => game.Count("<- 33,10") == 2));
            game.Click("HellStore/ButtonRefresh");
            Assert.True(game.Received("<- 33,12 {\"from\":0}"));
            game.Sees("Refreshed successfully");
            Assert.True(game.RunUntil(() => game.Count("<- 33,10") == 3));
        }
    }

    [Fact]
    public void BackFromTheHellStoreShowsTheStage()
    {
        using (Harness game = Open("HellStore", "<- 33,10", Player(), "\"33,10\": " + Goods(), "\"33,1\": " + Stage(0)))
        {
            game.Click("HellStore/Back");
            Assert.True(game.Received("<- 33,1 {}"));
            Assert.True(game.RunUntil(() => Harness.Label("HellBattle/WinBuff/Canvas/LabelCopy") == "[0cedde]No.2Stage"));
            Assert.Equal("[f8e406]9", Harness.Label("HellBattle/WinBuff/Canvas/LabelSum/Sprite/Label"));
            Assert.Equal("[f8e406]7", Harness.Label("HellBattle/WinBuff/Canvas/LabelLeft/Sprite/Label"));
            Assert.Equal("[f8e406]HP[01fd30]+10%", Harness.Label("HellBattle/WinBuff/Canvas/Grid/#0/Label"));
            Assert.Null(Harness.Find("HellBattle/Start"));
        }
    }

    [Fact]
    public void TheRewardViewListsTheStarTiersAndABuffIsBoughtWithItsStars()
    {
        using (Harness game = Open("HellBattle", "<- 33,1", Player(), "\"33,1\": " + Stage(0), "\"33,3\": " + Stage(0)))
        {
            game.Click("HellBattle/BtnReward");
            Assert.Equal("Stage 2: gain stars to earn silver and items.", Harness.Label("HellBattle/Reward/Canvas/LabelDesc"));
            Assert.Equal("[ffff00]9", Harness.Label("HellBattle/Reward/Canvas/LabelDesc/Star/Label"));
            Assert.Equal("3", Harness.Label("HellBattle/Reward/Tiers/HellBattleRewardItemRenderer0/Star/Label"));
            Assert.Equal("9", Harness.Label("HellBattle/Reward/Tiers/HellBattleRewardItemRenderer1/Star/Label"));
            Assert.Equal("Iron Sword", Harness.Label("HellBattle/Reward/Tiers/HellBattleRewardItemRenderer1/RewardList/Grid/#0/Name"));
            Assert.Equal("5000", Harness.Label("HellBattle/Reward/Canvas/ScrollView/Grid/#0/num"));
            game.Click("HellBattle/Reward/Canvas/BtnReturn");
            Assert.Null(Harness.Find("HellBattle/Reward"));
            Assert.False(Harness.Find("HellBattle/WinBuff/Grid/#2/Btn").GetComponent<UIButton>().isEnabled);
            game.Click("HellBattle/WinBuff/Grid/#1/Btn");
            Assert.True(game.Received("<- 33,3 {\"cstar\":6}"));
        }
    }

    [Theory]
    [InlineData(3, "Your Rankings：3")]
    [InlineData(0, "Your Rankings：Not ranked")]
    public void TheRankViewShowsThePlayersPlace(int order, string text)
    {
        string rank = "{" + Ok + ", \"hell_list\": [{}, {\"order\": 2, \"nickname\": \"Cao Ren\", \"level\": 30, \"floor\": 12, \"total_star\": 35}], \"self_order\": " + order + "}";
        using (Harness game = Open("HellBattle", "<- 33,1", Player(), "\"33,1\": " + Stage(0), "\"33,2\": " + rank))
        {
            game.Click("HellBattle/BtnRank");
            Assert.True(game.RunUntil(() => Harness.Label("HellBattle/Rank/Popup/LabelName") == text));
            Assert.Equal("Cao Ren", Harness.Label("HellBattle/Rank/Popup/ScrollView/ListContent/HellBattleRankItemRenderer1/Name"));
            Assert.Equal("12", Harness.Label("HellBattle/Rank/Popup/ScrollView/ListContent/HellBattleRankItemRenderer1/Floor"));
            Assert.Equal("35", Harness.Label("HellBattle/Rank/Popup/ScrollView/ListContent/HellBattleRankItemRenderer1/Star"));
        }
    }

    [Fact]
    public void TheStartNoticeSendsTheYesterdayChoiceAndCloses()
    {
        using (Harness game = Open("HellBattle", "<- 33,1", Player(), "\"33,1\": " + Stage(1), "\"33,4\": " + Stage(0)))
        {
            game.Click("HellBattle/Start/Canvas/Btn");
            Assert.True(game.Received("<- 33,4 {\"type_id\":5}"));
            Assert.Null(Harness.Find("HellBattle/Start"));
        }
    }

    [Fact]
    public void BuyingAndRefreshingInTheSecretStoreSendTheirRequests()
    {
        using (Harness game = Open("SecretStore", "<- 22,5", Player(), "\"22,5\": " + Goods(), "\"22,6\": {" + Ok + "}", "\"22,7\": {" + Ok + "}"))
        {
            Assert.Equal("30 gold", Price(0));
            Assert.Equal("200 ghost", Price(1));
            game.Click("SecretStore/Goods/Grid/#0/Buy");
            Assert.True(game.Received("<- 22,6 {\"sid\":1,\"id\":3001}"));
            game.Sees("Exchanged successfully.");
            game.Click("SecretStore/ButtonRefresh");
            Assert.True(game.Received("<- 22,7 {\"from\":0}"));
        }
    }
}
