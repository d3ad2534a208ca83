using Xunit;

public class DragonBossBattleTests
{
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}}";
    private const string Ok = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}}";
    private const string Info = "\"9,39\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"bossInfo\": {\"boss_id\": \"1\", \"hp\": 80000, \"max_hp\": 100000, \"coldtime\": 30, \"auto\": 0}}";

    private static Harness Open(params string[] entries)
    {
        string[] all = new string[entries.Length + 1];
        all[0] = Info;
        entries.CopyTo(all, 1);
        Harness game = Harness.Open("DragonBossBattle", Player, all);
        Assert.True(game.Received("<- 9,39 {}"));
        Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/HP") == "80000/100000"));
        return game;
    }

    [Theory]
    [InlineData("SummonBtn", "9,40", "<- 9,40 {\"boss_id\":\"1\"}", "The Dragonlord has been summoned.")]
    [InlineData("InspireBtn", "9,41", "<- 9,41 {\"type\":1}", "Inspire succeeded.")]
    [InlineData("ClearBtn", "9,43", "<- 9,43 {}", "Attack cool-down cleared.")]
    public void EachButtonSendsItsRequestAndTellsTheResult(string button, string key, string request, string status)
    {
        string reply = key == "9,41" ? "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"suc_flag\": 1, \"coldtime\": 20}" : Ok;
        using (Harness game = Open("\"" + key + "\": " + reply))
        {
            game.Click("DragonBossBattle/" + button);
            Assert.True(game.Received(request));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/Status") == status));
        }
    }

    [Fact]
    public void AutoAttackTurnsOffAgainAndItsPushesMoveTheHitPoints()
    {
        using (Harness game = Open("\"9,44\": " + Ok, "\"9,44 push\": [{\"module\": 130, \"cmd\": 1, \"data\": {\"hp\": 70000}}]", "\"9,45\": " + Ok))
        {
            game.Click("DragonBossBattle/AutoBtn");
            Assert.True(game.Received("<- 9,44 {}"));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/Status") == "Auto-attack is on."));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/HP") == "70000/100000"));
            Assert.Equal("Stop auto-attack", Harness.Label("DragonBossBattle/AutoBtn/Label"));
            game.Click("DragonBossBattle/AutoBtn");
            Assert.True(game.Received("<- 9,45 {}"));
            Assert.True(game.RunUntil(() => Harness.Label("DragonBossBattle/Status") == "Auto-attack is off."));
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
            game.Click("DragonBossBattle/InspireBtn");
            Assert.True(game.Received("<- 9,41 "));
            Assert.Equal(shown, game.RunUntil(() => Harness.Shows("Not enough ingots."), 1f));
            Assert.Equal("", Harness.Label("DragonBossBattle/Status"));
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
