using Xunit;

public class EquipTests
{
    private const string List = "Equip/ScrollView/ListContent/";
    private const string Sell = "Equip/SellItemWin/";
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";

    // Liu Bei (line-up place 1) wears an Iron Sword (101); the bag also holds a Leather Armour (102,
    // quality 3, aptitude 12), an Iron Sword (105, 2/10), a Steel Sword (104, 3/14) and a Dragon
    // Blade (103, 4/16), and 12 Iron Sword fragments (201, 10 make one).
    private static string Player(int level = 12, int maxEquip = 60)
    {
        return "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": " + level + ", \"hero_id\": 1, \"is_newer\": 1, \"max_equip\": " + maxEquip + ", \"max_equip_fragment\": 50}, "
            + "\"hero\": [{\"htid\": 10, \"hero_id\": 1, \"hero_name\": \"Liu Bei\", \"hero_level\": 12, \"hpos\": 1}], "
            + "\"equip\": [{\"etid\": 102, \"item_id\": 2002, \"level\": 3, \"hpos\": 0}, {\"etid\": 105, \"item_id\": 2001, \"level\": 1, \"hpos\": 0}, "
            + "{\"etid\": 104, \"item_id\": 2004, \"level\": 2, \"hpos\": 0}, {\"etid\": 101, \"item_id\": 2001, \"level\": 5, \"hpos\": 1}, {\"etid\": 103, \"item_id\": 2003, \"level\": 1, \"hpos\": 0}], "
            + "\"equip_fragment\": [{\"etid\": 201, \"item_id\": 2001, \"num\": 12}, {\"etid\": 202, \"item_id\": 2002, \"num\": 3}], "
            + "\"equip_collect\": [{\"id\": 2001, \"type\": \"item\", \"level\": \"1\", \"buff\": \"Attack+20\", \"activate\": 2}, {\"id\": 2002, \"type\": \"item\", \"level\": \"0\", \"buff\": \"HP+100\", \"activate\": 1}]}";
    }

    // Opens the Equip screen on TAB for PLAYER, with the reply ENTRIES.
    private static Harness Open(string tab, string player, params string[] entries)
    {
        Harness game = Harness.Open("Equip", player, entries);
        if (tab != null)
        {
            game.Click("Equip/Menu/" + tab);
        }
        return game;
    }

    private static string Row(int index)
    {
        return List + "EquipItemRenderer" + index + "/";
    }

    // The sell row showing NAME.
    private static string SellRow(string name)
    {
        for (int i = 0; Harness.Find(Sell + "panel/ListContent/EquipSellItemRenderer" + i) != null; i++)
        {
            if (Harness.Label(Sell + "panel/ListContent/EquipSellItemRenderer" + i + "/Name") == name)
            {
                return Sell + "panel/ListContent/EquipSellItemRenderer" + i + "/";
            }
        }
        return null;
    }

    private static string Totals()
    {
        return Harness.Label(Sell + "itemNumLabel") + " " + Harness.Label(Sell + "priceNumLabel");
    }

    [Fact]
    public void TheEquipmentTabOpensFirstAndListsTheBagWithItsCapacityAndWearers()
    {
        using (Harness game = Open(null, Player()))
        {
            Assert.Equal("Carry:[00CC00]5/60", Harness.Label("Equip/PlaidNumPanel/Label"));
            Assert.Equal("Iron Sword", Harness.Label(Row(0) + "Name"));
            Assert.Equal("@Liu Bei", Harness.Label(Row(0) + "SetupTips"));
            Assert.Null(Harness.Find(Row(1) + "SetupTips"));
            game.Click(Row(0) + "Item/Icon");
            Assert.Equal("Iron Sword", Harness.Label("EquipPopup(Clone)/Name"));
        }
    }

    [Fact]
    public void TheListPutsWornEquipmentFirstThenQualityThenAptitude()
    {
        using (Harness game = Open("TabEquip", Player()))
        {
            string[] names = new string[5];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = Harness.Label(Row(i) + "Name");
            }
            Assert.Equal(new[] { "Iron Sword", "Dragon Blade", "Steel Sword", "Leather Armour", "Iron Sword" }, names);
        }
    }

    // A good combine's 2,2 push, before the answer, brings the new piece and the fragments left.
    [Theory]
    [InlineData("{" + Ok + ", \"itemvo\": {\"etid\": 106, \"item_id\": 2001}}, \"3,7 push\": [{\"module\": 2, \"cmd\": 2, \"first\": true, \"data\": {\"equip\": [{\"etid\": 106, \"item_id\": 2001}], "
        + "\"equip_fragment\": [{\"etid\": 201, \"item_id\": 2001, \"num\": 2}]}}]", "Congratulations! You’ve got Iron Sword", "Carry:[00CC00]6/60", "2/10")]
    [InlineData("{\"actionResult\": {\"result\": 0, \"status\": 0, \"msg\": \"Not enough fragments\"}}", "Not enough fragments", "Carry:[00CC00]5/60", "12/10")]
    public void CombiningFragmentsAsksTheServerAndShowsTheResult(string reply, string shown, string carry, string left)
    {
        using (Harness game = Open("TabEquipChip", Player(), "\"3,7\": " + reply))
        {
            Assert.Equal("Iron Sword Fragment", Harness.Label(List + "EquipFragmentItemRenderer0/Name"));
            Assert.Equal("12/10", Harness.Label(List + "EquipFragmentItemRenderer0/Num"));
            game.Click(List + "EquipFragmentItemRenderer0/ButtonComposite");
            Assert.True(game.Received("<- 3,7 {\"etid\":201}"));
            game.Sees(shown);
            game.Sees(left);
            game.Click("Equip/Menu/TabEquip");
            Assert.Equal(carry, Harness.Label("Equip/PlaidNumPanel/Label"));
        }
    }

    [Fact]
    public void TappingAFragmentShowsThePieceItMakes()
    {
        using (Harness game = Open("TabEquipChip", Player()))
        {
            game.Click(List + "EquipFragmentItemRenderer0/Item/Icon");
            Assert.Equal("Iron Sword", Harness.Label("EquipPopup(Clone)/Name"));
        }
    }

    [Fact]
    public void StrengtheningOnceOrAutomaticallyRefreshesTheRow()
    {
        string equip = "{\"etid\": 101, \"item_id\": 2001, \"level\": {0}, \"hpos\": 1}";
        using (Harness game = Open("TabEquip", Player(), "\"3,2\": {" + Ok + ", \"itemvo\": " + equip.Replace("{0}", "6") + "}",
            "\"3,20\": {" + Ok + ", \"itemvo\": " + equip.Replace("{0}", "10") + "}"))
        {
            Assert.Equal("5", Harness.Label(Row(0) + "Level/Label"));
            game.Click(Row(0) + "ButtonStrengthen");
            game.Click("Equip/EquipStrengthenPopup(Clone)/Strengthen");
            Assert.True(game.Received("<- 3,2 {\"etid\":101}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row(0) + "Level/Label") == "6"));
            game.Click("Equip/EquipStrengthenPopup(Clone)/AutoStrengthen");
            Assert.True(game.Received("<- 3,20 {\"etid\":101}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row(0) + "Level/Label") == "10"));
            Assert.Equal("Lv.10", Harness.Label("Equip/EquipStrengthenPopup(Clone)/Level"));
        }
    }

    [Fact]
    public void TheRefineWindowWashesAndKeepsTheResult()
    {
        string washed = "\"washData\": {\"etid\": 101, \"item_id\": 2001, \"level\": 5, \"hpos\": 1, \"property_add\": {\"attack_add\": 8, \"def_reduce\": 4}}";
        using (Harness game = Open("TabEquip", Player(30), "\"3,3\": {" + Ok + ", " + washed + "}", "\"3,4\": {" + Ok + ", " + washed + "}"))
        {
            game.Click(Row(0) + "ButtonRefine");
            Assert.Equal("Iron Sword", Harness.Label("Equip/EquipSuccinctWin/Name"));
            game.Click("Equip/EquipSuccinctWin/WashBtn");
            Assert.True(game.Received("<- 3,3 {\"etid\":101,\"wtype\":1,\"proc\":0}"));
            Assert.True(game.RunUntil(() => Harness.Label("Equip/EquipSuccinctWin/NewAttribute") == "Attack bonus: +8\nDamage reduction: +4\n"));
            game.Click("Equip/EquipSuccinctWin/ReplaceBtn");
            Assert.True(game.Received("<- 3,4 {\"etid\":101}"));
            Assert.True(game.RunUntil(() => Harness.Label("Equip/EquipSuccinctWin/Attribute") == "Attack bonus: +8\nDamage reduction: +4\n"));
            game.Click("Equip/EquipSuccinctWin/CloseBtn");
            Assert.Null(Harness.Find("Equip/EquipSuccinctWin"));
            Assert.Equal("Refining Progress:20%", Harness.Label(Row(0) + "Attribute/BLabel"));
        }
    }

    // Refining opens at level 26, and only for equipment that can be refined (row 3: a Leather Armour).
    [Theory]
    [InlineData(25, 0, "Need26Open for Lv.")]
    [InlineData(30, 3, "This equipment cannot be refined.！")]
    public void RefiningIsRefusedBelowLevel26AndForPlainEquipment(int level, int row, string shown)
    {
        using (Harness game = Open("TabEquip", Player(level)))
        {
            game.Click(Row(row) + "ButtonRefine");
            Assert.True(Harness.Shows(shown));
            Assert.True(string.IsNullOrEmpty(Harness.Label("Equip/EquipSuccinctWin/Name")));
        }
    }

    [Fact]
    public void ExpandingAsksForTheIngotsAndRaisesTheCapacity()
    {
        using (Harness game = Open("TabEquip", Player(), "\"3,8\": {\"result\": 1, \"msg\": \"\"}"))
        {
            game.Click("Equip/Menu/ExpansionBtn");
            Assert.True(Harness.Shows("Need to spend 75 Ingot buying  5  bag"));
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received("<- 3,8 {\"bid\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label("Equip/PlaidNumPanel/Label") == "Carry:[00CC00]5/65"));
            Assert.True(Harness.Shows("Expanded successfully"));
            game.Click("Equip/Menu/SellBtn");
            game.Click(Sell + "returnBtn");
            Assert.Equal("Carry:[00CC00]5/65", Harness.Label("Equip/PlaidNumPanel/Label"));
        }
    }

    // Each purchase of 5 places costs 25 ingots more than the last; at 100 places there is no more.
    [Theory]
    [InlineData(50, "Need to spend 25 Ingot buying  5  bag")]
    [InlineData(95, "Need to spend 250 Ingot buying  5  bag")]
    [InlineData(100, null)]
    public void TheExpandPriceRisesWithTheCapacityUpTo100(int maxEquip, string asked)
    {
        using (Harness game = Open("TabEquip", Player(12, maxEquip)))
        {
            if (asked == null)
            {
                Assert.Null(Harness.Find("Equip/Menu/ExpansionBtn"));
                return;
            }
            game.Click("Equip/Menu/ExpansionBtn");
            Assert.True(Harness.Shows(asked));
        }
    }

    [Theory]
    [InlineData(29, "Equipment collection opens at level 30.")]
    [InlineData(30, "Completion 1/2")]
    public void TheCollectionTabOpensFromItsLevel(int level, string shown)
    {
        using (Harness game = Open("TabEquip", Player(level)))
        {
            game.Click("Equip/Menu/TabFashion");
            Assert.True(Harness.Shows(shown));
            Assert.Equal(level < 30, Harness.Find("Equip/ScrollView") != null);
        }
    }

    [Fact]
    public void ActivatingACollectedPieceAddsItsBonus()
    {
        string panel = "Equip/EquipCollectfPanel/";
        using (Harness game = Open("TabFashion", Player(30), "\"36,2\": {" + Ok + "}"))
        {
            Assert.True(Harness.Shows("[00ff00]+20"));
            game.Click(panel + "HeroPanel/Grid/HeroBuffItemRenderer1/Btn");
            game.Click(panel + "Alert/Canvas/BtnYes");
            Assert.True(game.Received("<- 36,2 {\"itemid\":2002}"));
            Assert.True(game.RunUntil(() => Harness.Shows("Completion 2/2") && Harness.Shows("[00ff00]+100")));
        }
    }

    [Fact]
    public void SellingTheTickedRowsRemovesThem()
    {
        using (Harness game = Open("TabEquip", Player(), "\"3,5\": {\"result\": 1, \"msg\": \"Sold successfully\"}"))
        {
            game.Click("Equip/Menu/SellBtn");
            // Only equipment nobody wears, of quality below 4, can be sold.
            Assert.Null(SellRow("Dragon Blade"));
            Assert.NotNull(SellRow("Steel Sword"));
            game.Click(Sell + "sellbtn");
            Assert.True(Harness.Shows("No items for sale has been selected."));
            game.Click(SellRow("Leather Armour") + "CheckToggle");
            game.Click(Sell + "sellbtn");
            Assert.True(game.Received("<- 3,5 {\"bid\":1,\"istr\":\"102:1\"}"));
            Assert.True(game.RunUntil(() => SellRow("Leather Armour") == null));
            Assert.True(Harness.Shows("Sold successfully"));
            Assert.Equal("0 0", Totals());
            game.Click(Sell + "returnBtn");
            Assert.Equal("Carry:[00CC00]4/60", Harness.Label("Equip/PlaidNumPanel/Label"));
        }
    }

    [Fact]
    public void SellingFragmentsSendsTheStacksAndTheirPushRemovesThem()
    {
        string row = Sell + "panel/ListContent/EquipFragmentSellItemRenderer";
        string push = "\"3,5 push\": [{\"module\": 2, \"cmd\": 2, \"data\": {\"equip_fragment\": [{\"etid\": 201, \"num\": 0}, {\"etid\": 202, \"num\": 0}]}}]";
        using (Harness game = Open("TabEquipChip", Player(), "\"3,5\": {\"result\": 1, \"msg\": \"\"}", push))
        {
            game.Click("Equip/Menu/SellBtn");
            game.Click(row + "0/CheckToggle");
            game.Click(row + "1/CheckToggle");
            Assert.Equal("2 84", Totals());
            game.Click(Sell + "sellbtn");
            Assert.True(game.Received("<- 3,5 {\"bid\":2,\"istr\":\"201:12|202:3\"}"));
            Assert.True(game.RunUntil(() => Harness.Find(row + "0") == null));
            game.Click(Sell + "returnBtn");
            game.Click("Equip/Menu/TabEquip");
            game.Click("Equip/Menu/TabEquipChip");
            Assert.Equal("Carry:[00CC00]0/50", Harness.Label("Equip/PlaidNumPanel/Label"));
        }
    }

    [Fact]
    public void TheSellTotalsFollowTheTickedRows()
    {
        using (Harness game = Open("TabEquip", Player()))
        {
            game.Click("Equip/Menu/SellBtn");
            game.Click(SellRow("Leather Armour") + "CheckToggle");
            Assert.Equal("1 150", Totals());
            game.Click(SellRow("Iron Sword") + "CheckToggle");
            Assert.Equal("2 250", Totals());
            game.Click(SellRow("Leather Armour") + "CheckToggle");
            Assert.Equal("1 100", Totals());
        }
    }

    [Fact]
    public void BatchSellingTicksTheRowsOfTheChosenStars()
    {
        using (Harness game = Open("TabEquip", Player()))
        {
            game.Click("Equip/Menu/SellBtn");
            game.Click(Sell + "batchBtn");
            game.Click("StarToSellWin(Clone)/Stars/StarBtnItemRenderer2/blueBtn");
            game.Click("StarToSellWin(Clone)/Confirm");
            Assert.Equal("2 450", Totals());
            Assert.True(Harness.Find(SellRow("Steel Sword") + "CheckToggle").GetComponent<UIToggle>().value);
            Assert.False(Harness.Find(SellRow("Iron Sword") + "CheckToggle").GetComponent<UIToggle>().value);
        }
    }
}
