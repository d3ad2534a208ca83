using Xunit;

// Items listed: 0 Collector's Jade (not sellable), 1 Chosen Chest, 2 Rename Card, 3 Silver Purse x5, 4 Supply Crate,
// 5 Iron Chest; treasures: 0 Jade Ring (11, Liu Bei's), 1 Tiger Tally (14), 2 Copper Mirror +1 (12), 3 Copper Mirror (13).
public class BagTests
{
    private const string Ok = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}}";
    private const string Items = "[{\"etid\": 1, \"item_id\": 12093, \"num\": 600}, {\"etid\": 2, \"item_id\": 10001, \"num\": 5}, "
        + "{\"etid\": 3, \"item_id\": 10002, \"num\": 1}, {\"etid\": 4, \"item_id\": 10003, \"num\": 1}, "
        + "{\"etid\": 5, \"item_id\": 10004, \"num\": 1}, {\"etid\": 6, \"item_id\": 10005, \"num\": 1}]";
    private const string List = "Bag/ListPanel/ListContent/";

    private static Harness OpenAs(string user, string items, params string[] entries)
    {
        string player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", " + user + "}, \"direct\": " + items
            + ", \"treasure\": [{\"etid\": 11, \"item_id\": 20001, \"num\": 1, \"hpos\": 1}, {\"etid\": 12, \"item_id\": 20002, \"num\": 1, \"level\": 1}, "
            + "{\"etid\": 13, \"item_id\": 20002, \"num\": 1}, {\"etid\": 14, \"item_id\": 20003, \"num\": 1, \"refine\": 1}], "
            + "\"hero\": [{\"htid\": 10, \"hero_id\": 1, \"hero_name\": \"Liu Bei\", \"hpos\": 1}], "
            + "\"treasure_collect\": [{\"id\": 20001, \"type\": \"treasure\", \"buff\": \"HP+100\", \"activate\": 2}, "
            + "{\"id\": 20002, \"type\": \"treasure\", \"buff\": \"Attack+20\", \"activate\": 1}, {\"id\": 20003, \"type\": \"treasure\", \"activate\": 0}]}";
        return Harness.Open("Bag", player, entries);
    }

    private static Harness Open(params string[] entries)
    {
        return OpenAs("\"level\": 12, \"max_direct\": 40, \"max_treasure\": 50", Items, entries);
    }

    [Fact]
    public void TheTreasureTabListsTreasuresAndWhoWearsThem()
    {
        using (Harness game = Open())
        {
            game.Click("Bag/Menu/TabTreasure");
            Assert.Equal("Carry: [00ff00]4/50", Harness.Label("Bag/Bottom/LabelCapacity"));
            Assert.Equal("@Liu Bei", Harness.Label(List + "BagTreasureRenderer0/SetupTips"));
            Assert.Null(Harness.Find(List + "BagTreasureRenderer2/SetupTips"));
            Assert.Equal("Attack +22\n", Harness.Label(List + "BagTreasureRenderer2/Attribute/Base"));
            Assert.Null(Harness.Find("Bag/Menu/TabTreasure/Flag"));
            game.Click(List + "BagTreasureRenderer2/Item/Icon");
            game.Click("TreasurePopup(Clone)/Buttons/Refine");
            Assert.Equal("Purify level +0", Harness.Label("TreasureRefinePopup(Clone)/Refine"));
        }
    }

    [Theory]
    [InlineData("{\"ctype\": \"silver\", \"num\": 1000}", "You obtained 1000 Silver")]
    [InlineData("{\"ctype\": \"item_consume\", \"id\": 10006, \"num\": 2}", "Iron Key")]
    [InlineData("{\"ctype\": \"silver\", \"num\": 1}, {\"ctype\": \"treasure\", \"id\": 20002, \"num\": 1}", "Copper Mirror")]
    public void UsingAnItemSendsItAndShowsTheReward(string rewards, string shown)
    {
        string reply = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"list\": [" + rewards + "]}";
        using (Harness game = Open("\"3,13\": " + reply))
        {
            game.Click(List + "BagDirectRenderer4/ButtonUse");
            Assert.True(game.Received("<- 3,13 {\"etid\":4,\"num\":1,\"inkey\":0}"));
            game.Sees(shown);
        }
    }

    [Fact]
    public void ItemsThatNeedAnotherItemOrANameAreNotSent()
    {
        using (Harness game = Open("\"3,14\": " + Ok))
        {
            game.Click(List + "BagDirectRenderer5/ButtonUse");
            Assert.Equal("Need1Iron Key", Harness.Label("Alert(Clone)/Message"));
            game.Click(List + "BagDirectRenderer2/ButtonUse");
            game.Type("ChangeNamePopup(Clone)/Input", "Zhuge");
            game.Click("ChangeNamePopup(Clone)/Confirm");
            Assert.True(game.Received("<- 3,14 {\"nickname\":\"Zhuge\"}"));
            Assert.True(game.RunUntil(() => Harness.Find("ChangeNamePopup(Clone)") == null));
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 3,13"));
        }
    }

    [Fact]
    public void AChooseOneBoxSendsTheChosenRewardsIndex()
    {
        string window = "Bag/BagSelectRewardWindow(Clone)/Background/";
        using (Harness game = Open("\"3,13\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"list\": [{\"ctype\": \"treasure\", \"id\": 20002, \"num\": 1}]}"))
        {
            game.Click(List + "BagDirectRenderer1/ButtonUse");
            game.Click(window + "Confirm");
            Assert.True(Harness.Shows("Please choose a reward."));
            // The last ticked of the two rows: the Copper Mirror, index 1 of the preview.
            game.Click(window + "GridTop/#0/CheckBox");
            game.Click(window + "GridTop/#1/CheckBox");
            game.Click(window + "Confirm");
            Assert.True(game.Received("<- 3,13 {\"etid\":3,\"num\":1,\"inkey\":1}"));
            game.Sees("Copper Mirror");
            Assert.Null(Harness.Find("Bag/BagSelectRewardWindow(Clone)"));
        }
    }

    [Theory]
    [InlineData(25, 0, "Form/Increase10", "10")]
    [InlineData(5, 0, "Form/Reduce10", "1")]
    [InlineData(5, 2, "Form/Increase10", "2")]
    public void TheUseCountStaysBetweenOneAndTheLimit(int own, int keys, string button, string count)
    {
        // Iron Chests need Iron Keys: with keys, their count limits too.
        string items = keys == 0
            ? "[{\"etid\": 2, \"item_id\": 10001, \"num\": " + own + "}]"
            : "[{\"etid\": 2, \"item_id\": 10005, \"num\": " + own + "}, {\"etid\": 7, \"item_id\": 10006, \"num\": " + keys + "}]";
        string window = "Bag/BagUseWindow(Clone)/";
        using (Harness game = OpenAs("\"level\": 12, \"max_direct\": 40", items, "\"3,13\": " + Ok))
        {
            game.Click(List + "BagDirectRenderer0/ButtonUse");
            game.Click(window + button);
            Assert.Equal(count, Harness.Find(window + "Form/Input").GetComponent<UIInput>().value);
            game.Click(window + "Confirm");
            Assert.True(game.Received("<- 3,13 {\"etid\":2,\"num\":" + count + ",\"inkey\":0}"));
        }
    }

    [Fact]
    public void TheItemTabListsTheItemsAndSellingSendsTheTickedOnes()
    {
        string push = "\"3,5 push\": [{\"module\": 2, \"cmd\": 2, \"data\": {\"direct\": [{\"etid\": 3, \"item_id\": 10002, \"num\": 0}]}}]";
        using (Harness game = Open("\"3,5\": " + Ok, push))
        {
            Assert.Equal("Carry: [00ff00]6/40", Harness.Label("Bag/Bottom/LabelCapacity"));
            Assert.Equal("Silver Purse", Harness.Label(List + "BagDirectRenderer3/Name"));
            Assert.Equal("Numbe: 5", Harness.Label(List + "BagDirectRenderer3/Number/Label"));
            Assert.Null(Harness.Find(List + "BagDirectRenderer0/ButtonUse"));
            game.Click(List + "BagDirectRenderer3/Item/Icon");
            Assert.Equal("Gives 1000 Silver.", Harness.Label("DirectPopup(Clone)/Info"));
            game.Click("DirectPopup(Clone)/Close");
            game.Click("Bag/Menu/ButtonSell");
            game.Click("SellItemPopup(Clone)/Confirm");
            Assert.True(Harness.Shows("No items for sale has been selected."));
            game.Click("SellItemPopup(Clone)/List/BagDirectSellRenderer0/CheckBox");
            game.Click("SellItemPopup(Clone)/List/BagDirectSellRenderer1/CheckBox");
            game.Click("SellItemPopup(Clone)/Confirm");
            Assert.True(game.Received("<- 3,5 {\"bid\":6,\"istr\":\"3:1|2:5|\"}"));
            game.Sees("Sold successfully");
            Assert.True(game.RunUntil(() => Harness.Find("SellItemPopup(Clone)/List/BagDirectSellRenderer3") == null));
            Assert.Null(Harness.Find(List + "BagDirectRenderer5"));
        }
    }

    [Fact]
    public void OnlySellableTreasuresNoHeroWearsAreOffered()
    {
        using (Harness game = Open("\"3,5\": " + Ok))
        {
            game.Click("Bag/Menu/TabTreasure");
            game.Click("Bag/Menu/ButtonSell");
            Assert.Equal("Copper Mirror", Harness.Label("SellItemPopup(Clone)/List/BagTreasureSellRenderer1/Name"));
            Assert.Null(Harness.Find("SellItemPopup(Clone)/List/BagTreasureSellRenderer2"));
            game.Click("SellItemPopup(Clone)/List/BagTreasureSellRenderer0/CheckBox");
            game.Click("SellItemPopup(Clone)/Confirm");
            Assert.True(game.Received("<- 3,5 {\"bid\":3,\"istr\":\"12:1|\"}"));
        }
    }

    [Theory]
    [InlineData(30, "Need to spend 25 Ingot buying  5 item bag", "Carry: [00ff00]6/35")]
    [InlineData(100, "You're not allowed to carry more.，You cannot continue to buy", null)]
    public void ExpandingAsksForThePriceThenAddsFiveSlots(int max, string asked, string capacity)
    {
        using (Harness game = OpenAs("\"level\": 12, \"max_direct\": " + max, Items, "\"3,8\": " + Ok))
        {
            game.Click("Bag/Menu/ButtonExpand");
            Assert.True(Harness.Shows(asked));
            if (capacity != null)
            {
                game.Click("Alert(Clone)/Buttons/Yes");
                Assert.True(game.Received("<- 3,8 {\"bid\":6}"));
                Assert.True(game.RunUntil(() => Harness.Label("Bag/Bottom/LabelCapacity") == capacity));
            }
        }
    }

    [Fact]
    public void StrengtheningConsumesTheTickedTreasuresAndRaisesTheLevel()
    {
        string reply = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"datavo\": {\"etid\": 12, \"item_id\": 20002, \"num\": 1, \"level\": 2}}";
        string push = "\"3,15 push\": [{\"module\": 2, \"cmd\": 2, \"data\": {\"treasure\": [{\"etid\": 13, \"item_id\": 20002, \"num\": 0}]}}]";
        using (Harness game = Open("\"3,15\": " + reply, push))
        {
            game.Click("Bag/Menu/TabTreasure");
            game.Click(List + "BagTreasureRenderer2/ButtonStrengthen");
            game.Click("TreasureStrengthenPopup(Clone)/Confirm");
            Assert.True(Harness.Shows("Please choose the treasures to consume."));
            game.Click("TreasureStrengthenPopup(Clone)/List/BagTreasureSellRenderer0/CheckBox");
            game.Click("TreasureStrengthenPopup(Clone)/Confirm");
            Assert.True(game.Received("<- 3,15 {\"etid\":12,\"istr\":\"13\"}"));
            Assert.True(game.RunUntil(() => Harness.Label(List + "BagTreasureRenderer2/Level/Label") == "2"));
            Assert.True(game.RunUntil(() => Harness.Find(List + "BagTreasureRenderer3") == null));
            Assert.Equal("+2", Harness.Label("TreasureStrengthenPopup(Clone)/Level"));
            Assert.Equal("Tiger Tally", Harness.Label("TreasureStrengthenPopup(Clone)/List/BagTreasureSellRenderer0/Name"));
        }
    }

    [Theory]
    [InlineData(1, "Purify level +1")]
    [InlineData(0, "Not enough stones")]
    public void RefiningRaisesThePurifyLevelOrShowsWhyNot(int result, string shown)
    {
        string reply = "{\"actionResult\": {\"result\": " + result + ", \"msg\": \"Not enough stones\"}, \"datavo\": {\"etid\": 12, \"item_id\": 20002, \"num\": 1, \"level\": 1, \"refine\": 1}}";
        using (Harness game = Open("\"3,16\": " + reply))
        {
            game.Click("Bag/Menu/TabTreasure");
            game.Click(List + "BagTreasureRenderer2/ButtonRefine");
            game.Click("TreasureRefinePopup(Clone)/Confirm");
            Assert.True(game.Received("<- 3,16 {\"etid\":12}"));
            game.Sees(shown);
            Assert.Equal(result == 1 ? shown : "", Harness.Label(List + "BagTreasureRenderer2/Attribute/Refine"));
        }
    }

    [Fact]
    public void TheCollectionTabOpensFromLevelTen()
    {
        using (Harness game = OpenAs("\"level\": 9, \"max_direct\": 40", Items))
        {
            game.Click("Bag/Menu/TabTreasureCollect");
            Assert.True(Harness.Shows("Treasure collection opens at level 10"));
            Assert.NotNull(Harness.Find("Bag/ListPanel"));
        }
    }

    [Fact]
    public void ActivatingACollectedTreasureAddsItsBonus()
    {
        string panel = "Bag/TreasureCollectfPanel/";
        using (Harness game = Open("\"36,3\": " + Ok))
        {
            game.Click("Bag/Menu/TabTreasureCollect");
            Assert.True(Harness.Shows("Completion 1/3"));
            game.Click(panel + "HeroPanel/Grid/HeroBuffItemRenderer1/Btn");
            Assert.Equal("[00ff00]Copper Mirror", Harness.Label(panel + "Alert/Canvas/LabelName"));
            game.Click(panel + "Alert/Canvas/BtnYes");
            Assert.True(game.Received("<- 36,3 {\"treasureid\":20002}"));
            Assert.True(game.RunUntil(() => Harness.Shows("Completion 2/3") && Harness.Shows("[00ff00]+20")));
            Assert.Equal("Activated", Harness.Label(panel + "HeroPanel/Grid/HeroBuffItemRenderer1/Btn/Label"));
            game.Click(panel + "HeroPanel/Grid/HeroBuffItemRenderer2");
            Assert.Equal("Tiger Tally", Harness.Label("TreasurePopup(Clone)/Name"));
            game.Click("TreasurePopup(Clone)/Buttons/DropSearch");
            Assert.Equal("Elite dungeon: Hulao Pass", Harness.Label("ChartDropSearch(Clone)/Info"));
        }
    }

    [Fact]
    public void ActivatingAHeroOfTheHeroCollectionAddsItsBonus()
    {
        string player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}, "
            + "\"daoheng_hero\": [{\"hero_id\": 1001, \"quality\": 4, \"is_have\": 1}, {\"hero_id\": 1002, \"quality\": 3}]}";
        using (Harness game = Harness.Open("Bag", player, "\"36,1\": " + Ok))
        {
            game.Click("Bag/Menu/TabTreasureCollect");
            game.Show("HeroBuff");
            Assert.True(Harness.Shows("Completion 0/2"));
            Assert.False(Harness.Find("HeroBuff/HeroPanel/Grid/HeroBuffItemRenderer1/Btn").GetComponent<UIButton>().isEnabled);
            game.Click("HeroBuff/HeroPanel/Grid/HeroBuffItemRenderer0/Btn");
            game.Click("HeroBuff/Alert/Canvas/BtnYes");
            Assert.True(game.Received("<- 36,1 {\"hero_id\":1001}"));
            Assert.True(game.RunUntil(() => Harness.Shows("Completion 1/2") && Harness.Shows("[00ff00]+30")));
        }
    }
}
