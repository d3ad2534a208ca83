using Xunit;

public class CopperTests
{
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";
    private const string Button = "Copper/infoPanel/Popup/GridBtn/#";

    // A page of REGION: a free tree and OCCUPANT's tree (extended OVERTIME times), the player's slot
    // (that tree when the player holds it), one battle log entry, one theft.
    private static string Page(int region, int occupant = 2002, int overtime = 0)
    {
        string slot = occupant == 1001 ? "\"region_id\": " + region + ", \"end_time\": 3600" : "\"region_id\": 0, \"end_time\": 0";
        return "{" + Ok + ", \"region_id\": " + region + ", \"page_id\": 1, \"list\": ["
            + "{\"region_id\": " + region + ", \"page_id\": 1, \"page_pos\": 1, \"type\": 1, \"end_time\": 0, \"cuser_id\": 0, \"gold\": 20}, "
            + "{\"region_id\": " + region + ", \"page_id\": 1, \"page_pos\": 2, \"type\": 2, \"end_time\": 3600, \"cuser_id\": " + occupant + ", \"nickname\": \"Zhang Fei\", \"level\": 20, \"overtime\": " + overtime + ", \"gold\": 40}], "
            + "\"user\": [{" + slot + ", \"page_id\": 1, \"page_pos\": 2, \"type\": 2, \"overtime\": " + overtime + ", \"gold\": 40}], "
            + "\"mail\": [{\"moreType\": 0, \"battle_key\": \"b7\", \"mtitle\": \"Orchard battle\", \"text\": \"Zhang Fei looted your tree.\", \"time_str\": \"10:20\"}], "
            + "\"msg\": [{\"message\": \"Zhang Fei stole 300 Silver.\", \"time_str\": \"09:15\"}]}";
    }

    private static Harness Open(params string[] entries)
    {
        Harness game = Harness.Open("Copper", Harness.Player, entries);
        Assert.True(game.Received("<- 47,1 {\"region_id\":1,\"page_id\":1}"));
        Assert.True(game.RunUntil(() => Harness.Find("Copper/Trees/ListContent/CopperTreeItemRenderer1") != null));
        return game;
    }

    [Fact]
    public void TheOrchardShowsItsTreesAndOccupyingAFreeTreeSendsTheRequest()
    {
        using (Harness game = Open("\"47,1\": " + Page(1), "\"47,2\": " + Page(1, 1001, 0)))
        {
            Assert.Equal("Free", Harness.Label("Copper/Trees/ListContent/CopperTreeItemRenderer0/Label"));
            Assert.Equal("Zhang Fei", Harness.Label("Copper/Trees/ListContent/CopperTreeItemRenderer1/Label"));
            Assert.Equal("Free", Harness.Label("Copper/MyTrees/ListContent/CopperUserInfoItemRenderer0/Label"));
            game.Click("Copper/MyTrees/ListContent/CopperUserInfoItemRenderer0");
            Assert.True(Harness.Shows("Maser, you have not yet occupied any peach tree."));
            Assert.Null(Harness.Find("Copper/infoPanel"));
            game.Click("Copper/Trees/ListContent/CopperTreeItemRenderer0");
            Assert.True(Harness.Shows("Common Peach Tree"));
            Assert.True(Harness.Shows("Occupy"));
            game.Click(Button + 0);
            Assert.True(game.Received("<- 47,2 {\"region_id\":1,\"page_id\":1,\"page_pos\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label("Copper/MyTrees/ListContent/CopperUserInfoItemRenderer0/Label").StartsWith("Occupied")));
        }
    }

    [Theory]
    [InlineData(0, "Are you sure you want to spend[ffff00]40Ingot[-]to extend[00ff00]8hours[-]occupation time?？", "<- 47,3 ")]
    [InlineData(1, "Are you sure you want to give up this peach tree?？", "<- 47,4 ")]
    public void OnMyTreeExtendingAndGivingUpAskFirstThenSend(int button, string question, string request)
    {
        string mine = Page(1, 1001, 0);
        using (Harness game = Open("\"47,1\": " + mine, "\"47,3\": " + mine, "\"47,4\": " + Page(1)))
        {
            game.Click("Copper/MyTrees/ListContent/CopperUserInfoItemRenderer0");
            Assert.True(Harness.Shows("Extend"));
            game.Click(Button + button);
            Assert.True(Harness.Shows(question));
            game.Click("Alert(Clone)/Buttons/No");
            game.Run(0.5f);
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith(request));
            game.Click(Button + button);
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received(request + "{\"region_id\":1,\"page_id\":1,\"page_pos\":2}"));
        }
    }

    [Fact]
    public void ATreeExtendedTwiceOffersOnlyGivingUp()
    {
        string mine = Page(1, 1001, 2);
        using (Harness game = Open("\"47,1\": " + mine))
        {
            game.Click("Copper/Trees/ListContent/CopperTreeItemRenderer1");
            Assert.Equal(1, Harness.Find("Copper/infoPanel/Popup/GridBtn").transform.childCount);
            Assert.True(Harness.Shows("Give up"));
            game.Click("Copper/infoPanel/Popup/BtnPanel/CloseBtn");
            Assert.Null(Harness.Find("Copper/infoPanel"));
        }
    }

    [Fact]
    public void TheBattleLogTheTheftsAndTheCostOfARegion()
    {
        using (Harness game = Open("\"47,1\": [" + Page(1) + ", " + Page(3) + "]"))
        {
            string row = "Copper/Mails/ListContent/CopperMailItemRenderer0/Mail/";
            Assert.Equal("Zhang Fei looted your tree.", Harness.Label(row + "InfoLabel"));
            Assert.Equal("Orchard battle", Harness.Label(row + "DesLabel"));
            game.Click("Copper/MsgBtn");
            Assert.True(Harness.Shows("Stealing Info"));
            Assert.True(Harness.Shows("Zhang Fei stole 300 Silver."));
            Assert.True(Harness.Shows("09:15"));
            game.Click("Copper/msgPanel/Popup/BtnPanel/CloseBtn");
            Assert.Null(Harness.Find("Copper/msgPanel"));
            game.Click(row + "LookBtn");
            Assert.True(game.Received("<- 20,1 {\"battle_key\":\"b7\"}"));
            game.Click("Copper/Region3");
            Assert.True(game.Received("<- 47,1 {\"region_id\":3,\"page_id\":1}"));
            game.Run(0.5f);
            game.Click("Copper/Trees/ListContent/CopperTreeItemRenderer0");
            Assert.Equal("Occupying peach tree in Ingot Area\nwill cost[6ecefd] 6 Vit[-]and[ffff00] 50 Ingot[-]\n[00ff00]Every day 20:00-22:00 Looting peach trees\nwill cost an extra[ffff00] 30 Ingot",
                Harness.Label("Copper/infoPanel/Popup/Desc/Label"));
        }
    }
}
