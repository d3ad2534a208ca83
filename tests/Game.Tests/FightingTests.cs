using Xunit;

public class FightingTests
{
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"hero_id\": 1001}}";
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";
    private const string Page = "Fighting/BackgroundTwo/";

    private static string Side(int user, int hero, string name, string attribute)
    {
        return "{\"info\": {\"userid\": " + user + ", \"heroid\": " + hero + ", \"nickname\": \"" + name + "\", \"power\": 12000}, "
            + "\"chip\": [{\"bid\": 6, \"id\": 3001, \"num\": 2}], \"attribute\": " + attribute + ", \"costnum\": 0}";
    }

    // The day: ACTION above 0 once signed up, TTIME seconds to the next battle, BATTLES the day's list.
    private static string Day(int action, int ttime = 3600, string battles = "[{\"key\": \"fight-1\", \"win\": 1, \"time\": 10}]")
    {
        return "{" + Ok + ", \"action\": " + action + ", \"info\": {\"akinfo\": " + Side(1001, 1001, "Tester", "{\"type\": 11, \"value\": 5}")
            + ", \"dfinfo\": " + Side(2002, 1002, "Zhang Fei", "{\"type\": 0, \"value\": 0}")
            + ", \"ttime\": " + ttime + ", \"tact\": 1, \"win\": 2, \"battle\": " + battles + "}}";
    }

    private static Harness Open(params string[] entries)
    {
        Harness game = Harness.Open("Fighting", Player, entries);
        Assert.True(game.Received("<- 34,1 {\"active\":0}"));
        game.Run(0.5f);
        return game;
    }

    [Fact]
    public void SigningUpShowsTheStatusPageWithTheDaysBoxes()
    {
        using (Harness game = Open("\"34,1\": [" + Day(0) + ", " + Day(1) + "]"))
        {
            Assert.Null(Harness.Find("Fighting/BackgroundTwo"));
            game.Click("Fighting/BackgroundOne/DescButton");
            Assert.NotNull(Harness.Find("Fighting/FightingDescription(Clone)/Close"));
            game.Click("Fighting/BackgroundOne/FightButton");
            Assert.True(game.Received("<- 34,1 {\"active\":1}"));
            Assert.True(game.RunUntil(() => Harness.Find("Fighting/BackgroundOne") == null));
            Assert.Equal("[ffff00]Today’s wins：[00ff00]2[ffff00] Battle", Harness.Label(Page + "FightingMain/Background/TodayWinLabel"));
            Assert.Equal("Zhang Fei", Harness.Label(Page + "FightingInfo/Right/RightHead/Name/NameLabel"));
            Assert.Equal("Extra Bonus：+5%HP", Harness.Label(Page + "FightingInfo/Left/LeftAddLabel"));
            Assert.Equal("[00ff18]3 wins：", Harness.Label(Page + "FightingReward/ScrollView/ListContent/FightingBoxItemRenderer1/WinLabel"));
            Assert.Equal("[f0ff00]x30", Harness.Label(Page + "FightingReward/ScrollView/ListContent/FightingBoxItemRenderer1/WinLabel/Reward2/Label"));
        }
    }

    [Fact]
    public void TakingTheBonusShowsItAndThePriceOfTheNext()
    {
        using (Harness game = Open("\"34,1\": " + Day(1), "\"34,2\": {" + Ok + ", \"attribute\": {\"type\": 12, \"value\": 8}}"))
        {
            Assert.Equal("Obtain Bonus", Harness.Label(Page + "FightingMain/Background/GetFightAdd/GetFightAddLabel"));
            game.Click(Page + "FightingMain/Background/GetFightAdd");
            Assert.True(game.Received("<- 34,2 {}"));
            Assert.True(game.RunUntil(() => Harness.Label(Page + "FightingInfo/Left/LeftAddLabel") == "Extra Bonus：+8%Attack"));
            Assert.Equal("Refresh bonus", Harness.Label(Page + "FightingMain/Background/GetFightAdd/GetFightAddLabel"));
            Assert.Equal("20", Harness.Label(Page + "FightingMain/Background/GetFightAdd/Icon/IconLabel"));
        }
    }

    [Fact]
    public void NoBonusIsAskedOnceTheDayHasEndedNorBattlesShownWithoutAny()
    {
        using (Harness game = Open("\"34,1\": " + Day(1, -1, "[]")))
        {
            Assert.Equal("Battle has ended.", Harness.Label(Page + "FightingMain/Background/NextTimeLabel"));
            game.Click(Page + "FightingMain/Background/GetFightAdd");
            Assert.True(Harness.Shows("Today’s battle has ended.，Cannot receive attribute bonus.！"));
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 34,2"));
            game.Click(Page + "FightingMain/Background/TodayFightButton");
            Assert.True(Harness.Shows("You have not fought today.！"));
            Assert.Null(Harness.Find(Page + "FightingTodayInfoWin(Clone)"));
        }
    }

    [Fact]
    public void TodaysBattlesListTheFightsAndTheLootWindowTheMails()
    {
        string mails = "{" + Ok + ", \"mailinfo\": [{\"title\": \"10:00\", \"message\": \"Tester beat Zhang Fei.\"}]}";
        using (Harness game = Open("\"34,1\": " + Day(1), "\"34,3\": " + mails))
        {
            game.Click(Page + "FightingMain/Background/TodayFightButton");
            string row = Page + "FightingTodayInfoWin(Clone)/ScrollView/ListContent/FightingInfoItemRenderer0/";
            Assert.Equal("10:00", Harness.Label(row + "Player/Match"));
            Assert.Equal("win", Harness.Find(row + "Results").GetComponent<UISprite>().spriteName);
            game.Click(row + "Button");
            Assert.True(game.Received("<- 20,1 {\"battle_key\":\"fight-1\"}"));
            game.Click(Page + "FightingTodayInfoWin(Clone)/Background/Close");
            Assert.Null(Harness.Find(Page + "FightingTodayInfoWin(Clone)"));
            game.Click(Page + "FightingReward/LootButton");
            Assert.True(game.Received("<- 34,3 {}"));
            row = Page + "FightingTodayDescWin(Clone)/ScrollView/ListContent/FightingDescItemRenderer0/Background/";
            Assert.True(game.RunUntil(() => Harness.Label(row + "DescLabel/Label") == "Tester beat Zhang Fei."));
            Assert.Equal("10:00", Harness.Label(row + "Date"));
        }
    }

    [Fact]
    public void TappingAFighterShowsHisLineUp()
    {
        string lineup = "\"11,2\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"nickname\": \"Zhang Fei\", \"heroes\": [{\"hero_id\": 1001, \"level\": 28}]}";
        using (Harness game = Open("\"34,1\": " + Day(1), lineup))
        {
            game.Click(Page + "FightingInfo/Right/RightHead/Icon");
            Assert.True(game.Received("<- 11,2 {\"user_id\":2002}"));
            game.Sees("Guan Yu Lv.28");
            Assert.Equal("Zhang Fei", Harness.Label("CheckFormationPopup(Clone)/Name"));
            game.Click("CheckFormationPopup(Clone)/Close");
            Assert.Null(Harness.Find("CheckFormationPopup(Clone)"));
        }
    }
}
