using Xunit;

public class DragonBossBattleTests
{
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}}";
    private const string Ok = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}}";
    private static readonly string Info = "\"9,39\": " + Boss("1");

    private static string Boss(string id)
    {
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"bossInfo\": {\"boss_id\": \"" + id + "\", \"hp\": 80000, \"max_hp\": 100000, \"coldtime\": 30, \"auto\": 0}}";
    }

    private static Harness Open(params string[] entries)
    {
        string[] all = new string[entries.Length + 1];
        all[0] = Info;
        entries.CopyTo(all, 1);
        Harness game = Harness.Open("DragonBossBattle", Player, all);
        Assert.True(game.Received("<- 9,39 {}"));
        Assert.True(game.RunUntil(() => Harness.Find("DragonBossBattle/best") != null));
        return game;
    }

    [Theory]
    [InlineData("InspireBtn2", "<- 9,41 {\"type\":2}")]
    [InlineData("ClearBtn", "<- 9,43 {}")]
    public void EachButtonSendsItsRequest(string button, string request)
    {
        using (Harness game = Open())
        {
            game.Click("DragonBossBattle/" + button);
            Assert.True(game.Received(request));
        }
    }

    // With no dragon up there is no figure nor best reward; Summon lists the dragons and sends the one tapped.
    [Fact]
    public void WithNoDragonSummonSendsTheChosenOneAndItsFigureShows()
    {
        using (Harness game = Harness.Open("DragonBossBattle", Player, "\"9,39\": [" + Boss("0") + ", " + Boss("2") + "]", "\"9,40\": " + Ok))
        {
            Assert.True(game.Received("<- 9,39 {}"));
            game.Run(0.5f);
            Assert.Null(Harness.Find("DragonBossBattle/best"));
            Assert.Null(Harness.Find("DragonBossBattle/DragonBossBattleItemRenderer(Clone)"));
            game.Click("DragonBossBattle/SummonBtn");
            game.Click("DragonBossBattle/reward/Popup/ScrollView/#1");
            Assert.True(game.Received("<- 9,40 {\"boss_id\":\"2\"}"));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/best/Label") == "[ffff00]Everytime your faction challenges[ff9c00]Crimson Dragonlord[ffff00]the best reward will be:："));
            Assert.NotNull(Harness.Find("DragonBossBattle/DragonBossBattleItemRenderer(Clone)"));
            Assert.Null(Harness.Find("DragonBossBattle/reward"));
        }
    }

    [Fact]
    public void AutoAttackTurnsOnAndOffAgain()
    {
        using (Harness game = Open("\"9,44\": " + Ok, "\"9,45\": " + Ok))
        {
            game.Click("DragonBossBattle/AutoBtn");
            Assert.True(game.Received("<- 9,44 {}"));
            Assert.True(game.RunUntil(() => Harness.Find("DragonBossBattle/AutoBtn") == null));
            game.Click("DragonBossBattle/StopAutoBtn");
            Assert.True(game.Received("<- 9,45 {}"));
            Assert.True(game.RunUntil(() => Harness.Find("DragonBossBattle/AutoBtn") != null));
        }
    }

    [Fact]
    public void AttackingFightsRefreshesTheBossAndTheFightsEndShowsTheReward()
    {
        string fight = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"win\": 1, \"heroes\": [], \"enemies\": []}";
        using (Harness game = Open("\"9,42\": " + fight, "\"9,42 push\": [{\"module\": 100, \"cmd\": 117, \"data\": {\"damage\": 25000, \"prestige\": 50}}]"))
        {
            game.Click("DragonBossBattle/AttackBtn");
            Assert.True(game.Received("<- 9,42 {}"));
            Assert.True(game.RunUntil(() => game.Count("<- 9,39") == 2));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/finish/Damage/Value") == "25000"));
            Assert.Equal("50", Harness.Label("DragonBossBattle/finish/Reward/Prestige"));
            Assert.Equal("250", Harness.Label("DragonBossBattle/finish/Reward/Silver"));
            game.Click("DragonBossBattle/finish/Confirm");
            Assert.Null(Harness.Find("DragonBossBattle/finish"));
        }
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(2, false)]
    public void AFailedInspireShowsTheServersMessageOnlyForStatusZero(int status, bool shown)
    {
        string reply = "{\"actionResult\": {\"result\": 0, \"status\": " + status + ", \"msg\": \"Not enough ingots.\"}}";
        using (Harness game = Open("\"9,41\": " + reply))
        {
            game.Click("DragonBossBattle/InspireBtn1");
            Assert.True(game.Received("<- 9,41 "));
            Assert.Equal(shown, game.RunUntil(() => Harness.Shows("Not enough ingots."), 1f));
        }
    }

    [Fact]
    public void TheTopTenPopupListsTheRanking()
    {
        string rows = "";
        for (int i = 0; i < 10; i++)
        {
            rows += (i > 0 ? ", " : "") + "{\"nickname\": \"Player" + i + "\", \"damage\": " + (10000 - i * 100) + "}";
        }
        using (Harness game = Open("\"9,46\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"listvo\": [" + rows + "]}"))
        {
            game.Click("DragonBossBattle/TopTenBtn");
            Assert.True(game.Received("<- 9,46 {}"));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/topTen/ScrollView/Grid/Row9") == "10. Player9  9100"));
            Assert.Equal("1. Player0  10000", Harness.Label("DragonBossBattle/topTen/ScrollView/Grid/Row0"));
        }
    }

    [Fact]
    public void TheHelpTellsWhereTheBallsComeFromAndKeepsExploreToItsLevel()
    {
        using (Harness game = Open())
        {
            game.Click("DragonBossBattle/HelpBtn");
            Assert.True(Harness.Shows("By participating[00ff00]Explore Wonderland[-]or[00ff00]Seize Dragon Ball[-]can obtain the Dragon Ball."));
            game.Click("DragonBossBattle/help/Canvas/BtnNo");
            Assert.True(Harness.Shows("Explore opens at level 15."));
            game.Click("DragonBossBattle/help/Canvas/BtnClose");
            Assert.Null(Harness.Find("DragonBossBattle/help"));
        }
    }

    [Fact]
    public void TheRewardViewListsEachDragonsDamageTiersAndTheBestReward()
    {
        using (Harness game = Open())
        {
            game.Click("DragonBossBattle/RewardBtn");
            Assert.True(Harness.Shows("Azure Dragonlord"));
            Assert.True(Harness.Shows("[BCA672]With every[-]50000[BCA672] points of damage dealt, they can be transferred to："));
            Assert.True(Harness.Shows("Crimson Dragonlord"));
            Assert.Equal("[ffff00]Everytime your faction challenges[ff9c00]Azure Dragonlord[ffff00]the best reward will be:：", Harness.Label("DragonBossBattle/best/Label"));
        }
    }
}
