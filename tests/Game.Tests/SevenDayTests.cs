using System.Linq;
using Xunit;

public class SevenDayTests
{
    /// <summary>
    /// "days": 3 is the current opening day. Row id 2 is at 30 of 100 and unfinished, so its reward
    /// button stays disabled; row id 1 is finished.
    /// </summary>
    private const string Rows = "\"32,7\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"info\": [{\"id\": 2, \"num\": 30, \"finish\": 0}, {\"id\": 1, \"num\": 0, \"finish\": 1}], "
        + "\"endTime\": \"2026-12-19\", \"remainTime\": 3600, \"days\": 3}";
    private const string Claimed = "\"32,8\": {\"result\": 1, \"msg\": \"\"}";
    private const string Row = "SevenDay/Canvas/ScrollView/ListContent/AccPayGiftItemRenderer";
    private const string Entry = "City/AnchorTop/SubNavigations/";

    private static Harness Open(params string[] entries)
    {
        Harness game = Harness.Open(null, Harness.Player, entries);
        // Gives the City time to show its entries before the click.
        game.Run(0.25f);
        game.Click(Entry + "SevenDay");
        return game;
    }

    [Fact]
    public void OpeningSelectsTheCurrentDayAndOnlyOpenedDaysCanBePicked()
    {
        using (Harness game = Open(Rows, Claimed))
        {
            Assert.True(game.Received("<- 32,7 {\"type\":1,\"day\":1}"));
            // The first request asks for day 1; the reply's "days" moves the selection to day 3.
            Assert.True(game.Received("<- 32,7 {\"type\":1,\"day\":3}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "1/Tittle") == "[00ff00]Log in today to receive"));
            Assert.Equal("[00ff00]Total Top-up100Yuan[ff0000] (30/100)", Harness.Label(Row + "0/Tittle"));
            Assert.False(Harness.Find(Row + "0/BtnReward").GetComponent<UIButton>().isEnabled);
            // Opening the event clears its entry's flag in the City; the others keep theirs.
            Assert.Null(Harness.Find(Entry + "SevenDay/Flag"));
            Assert.NotNull(Harness.Find(Entry + "ServiceGift/Flag"));
            // Day 4 is past the three opened days. It is refused on the client and never
            // requested, as the last assert checks.
            game.Click("SevenDay/DayCanvas/Day/BtnDay4");
            game.Sees("The number of opening days not reached requirement");
            game.Click("SevenDay/DayCanvas/Day/BtnDay2");
            Assert.True(game.Received("<- 32,7 {\"type\":1,\"day\":2}"));
            Assert.DoesNotContain(game.Server.Requests, r => r.Contains("\"day\":4"));
        }
    }

    [Fact]
    public void ATabListsItsTypeAndAClaimShowsTheRowsRewardsAndTheHalfPriceOfferIsBoughtOnce()
    {
        using (Harness game = Open(Rows, Claimed))
        {
            Assert.True(game.Received("<- 32,7 {\"type\":1,\"day\":3}"));
            game.Click("SevenDay/Tab/TabDay1");
            // Switching tabs keeps the selected day and changes only the type.
            Assert.True(game.Received("<- 32,7 {\"type\":2,\"day\":3}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "1/Tittle") == "[00ff00]reach Lv.10[ff0000] (0/10)"));

            game.Click(Row + "1/BtnReward");
            // A claim sends the row's id with the current tab type and day.
            Assert.True(game.Received("<- 32,8 {\"id\":1,\"type\":2,\"day\":3}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "1/BtnReward/Label") == "Received."));
            Assert.True(Harness.Shows("Silver Pouch"));

            game.Click("SevenDay/Tab/TabHalf");
            Assert.True(game.Received("<- 32,7 {\"type\":4,\"day\":3}"));
            game.Sees("Limited to the first50players to buy（Remaining50 left）");
            game.Click("SevenDay/SellCanvas/BtnBuy");
            Assert.True(game.Received("<- 32,8 {\"id\":1,\"type\":4,\"day\":3}"));
            // Buying takes the remaining count from 50 to 49 and disables the button, so the offer
            // is bought once.
            game.Sees("Limited to the first50players to buy（Remaining49 left）");
            Assert.False(Harness.Find("SevenDay/SellCanvas/BtnBuy").GetComponent<UIButton>().isEnabled);
        }
    }

    [Fact]
    public void AFailedInfoReplyEndsTheEventAndGoesBackToMain()
    {
        // A result of 0 in the info reply closes the event, returns to Main and removes its City
        // entry.
        using (Harness game = Open("\"32,7\": {\"actionResult\": {\"result\": 0, \"msg\": \"closed\"}}"))
        {
            game.Sees("Event Ended");
            Assert.Equal("Main", ModuleManager.Current.name);
            Assert.Null(Harness.Find(Entry + "SevenDay"));
        }
    }
}
