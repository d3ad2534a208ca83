using Xunit;

public class LockDemonTowerTests
{
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 20}}";
    private const string Tower = "LockDemonTower/";
    private const string Yes = "Alert(Clone)/Buttons/Yes";

    // Floor CUR (best 3), RESETS resets and NUM challenges left, sweeping when STATUS is 1.
    private static string Floor(int cur, int resets = 1, int num = 2, int status = 0)
    {
        return "\"8,1\": {" + Ok + ", \"cur\": " + cur + ", \"max\": 3, \"reset_num\": " + resets + ", \"num\": " + num
            + ", \"gold\": 20, \"status\": " + status + ", \"left_time\": " + (status == 1 ? 30 : 0) + "}";
    }

    private static Harness Open(params string[] entries)
    {
        Harness game = Harness.Open("LockDemonTower", Player, entries);
        Assert.True(game.Received("<- 8,1 {}"));
        Assert.True(game.RunUntil(() => Harness.Label(Tower + "curFloor").StartsWith("No.")));
        return game;
    }

    [Fact]
    public void TheTowerShowsTheFloorAndAWonFightClimbsOne()
    {
        using (Harness game = Open(Floor(1), "\"8,3\": {" + Ok + ", \"win\": 1}"))
        {
            Assert.Equal("Clearance Condition：[00ff00]Defeat all enemies", Harness.Label(Tower + "condition"));
            Assert.Equal("500", Harness.Label(Tower + "floorSilverNum"));
            Assert.Equal("50", Harness.Label(Tower + "floorSoulNum"));
            Assert.Equal("Today’s Reset attempts:：1", Harness.Label(Tower + "resetCount"));
            Assert.Equal("Yellow Turban Guard", Harness.Label(Tower + "cardName"));
            Assert.Equal("Tester", Harness.Label(Tower + "SubUserInfo(Clone)/nickname"));
            game.Click(Tower + "fightButton");
            Assert.True(game.Received("<- 8,3 {\"floor\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "curFloor") == "No.2Floor"));
            Assert.Equal("Tower Warden", Harness.Label(Tower + "cardName"));
            Assert.Equal("challenge times：[ff0000]2", Harness.Label(Tower + "challengeCount"));
        }
    }

    [Fact]
    public void ALostFightUsesAChallengeAndWithNoneLeftOneIsBought()
    {
        using (Harness game = Open(Floor(1, 1, 1), "\"8,3\": {" + Ok + ", \"win\": 0}", "\"8,6\": {" + Ok + "}"))
        {
            game.Click(Tower + "fightButton");
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "challengeCount") == "challenge times：[ff0000]0"));
            Assert.Equal("No.1Floor", Harness.Label(Tower + "curFloor"));
            game.Click(Tower + "fightButton");
            Assert.Equal("Challenge times are used up in this round.，Cost20Use Ingots to buy one challenge time.？", Harness.Label("Alert(Clone)/Message"));
            Assert.Single(game.Server.Requests, r => r.StartsWith("<- 8,3 "));
            game.Click(Yes);
            Assert.True(game.Received("<- 8,6 {\"cur\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "challengeCount") == "challenge times：[ff0000]1"));
        }
    }

    [Fact]
    public void ResetAsksThenSendsTheResetAndReturnsToFloorOne()
    {
        using (Harness game = Open(Floor(3), "\"8,2\": {\"result\": 1, \"msg\": \"\"}", "\"8,8\": {" + Ok + ", \"gold\": 50, \"has_buy\": 0, \"vip_lv\": 1, \"max_buy\": 1}"))
        {
            game.Click(Tower + "resetButton");
            Assert.Equal("You can reset tower floor to1Floor，Do you want to reset?？", Harness.Label("Alert(Clone)/Message"));
            game.Click(Yes);
            Assert.True(game.Received("<- 8,2 {}"));
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "curFloor") == "No.1Floor"));
            Assert.Equal("Today’s Reset attempts:：0", Harness.Label(Tower + "resetCount"));
        }
    }

    [Fact]
    public void WithNoResetsLeftTheGoldWindowBuysOneAndResets()
    {
        string preBuy = "\"8,8\": {" + Ok + ", \"gold\": 50, \"has_buy\": 0, \"vip_lv\": 1, \"max_buy\": 1}";
        using (Harness game = Open(Floor(3, 0), preBuy, "\"8,9\": {" + Ok + "}", "\"8,2\": {\"result\": 1, \"msg\": \"\"}"))
        {
            Assert.True(game.Received("<- 8,8 {}"));
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "vipBuyLabel") == "50"));
            game.Click(Tower + "resetButton");
            Assert.Equal("Today’s Demon Seal Tower reset attempts are used up,，", Harness.Label("GoldBuyWin(Clone)/DescBackground/DescLabel"));
            Assert.Equal("50", Harness.Label("GoldBuyWin(Clone)/DescBackground/PayGoldDescLabel/GoldIcon/Label"));
            game.Click("GoldBuyWin(Clone)/Cofirm");
            Assert.True(game.Received("<- 8,9 {}"));
            Assert.True(game.Received("<- 8,2 {}"));
            Assert.True(Harness.Shows("Bought successfully.！"));
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "curFloor") == "No.1Floor"));
        }
    }

    [Fact]
    public void SweepingAsksThenSendsTheSweepAndThePushClimbs()
    {
        string push = "\"8,4 push\": [{\"module\": 100, \"cmd\": 103, \"data\": {\"cur\": 2, \"etime\": 30, \"status\": 1}}]";
        using (Harness game = Open(Floor(1), "\"8,4\": {" + Ok + "}", push))
        {
            game.Click(Tower + "mopUpButton");
            Assert.Equal("Sweep to floor3 will auto end.，Do you want to sweep now?？", Harness.Label("Alert(Clone)/Message"));
            game.Click(Yes);
            Assert.True(game.Received("<- 8,4 {\"cur\":1}"));
            Assert.True(Harness.Shows("From Floor1 to start the sweep.！"));
            Assert.True(game.RunUntil(() => Harness.Label(Tower + "curFloor") == "No.2Floor"));
            Assert.Equal("Cancel", Harness.Label(Tower + "mopUpLabel"));
            Assert.StartsWith("Floor countdown：", Harness.Label(Tower + "mopUpTimeLabel"));
        }
    }

    [Fact]
    public void StoppingTheSweepSendsTheStopAndSaysWhereTheRewardsGo()
    {
        using (Harness game = Open(Floor(2, 1, 2, 1), "\"8,7\": {" + Ok + "}"))
        {
            Assert.Equal("Cancel", Harness.Label(Tower + "mopUpLabel"));
            game.Click(Tower + "mopUpButton");
            Assert.True(game.Received("<- 8,7 {\"cur\":2}"));
            game.Sees("Rewards will be sent to the rewards center，Please go and receive.！");
            Assert.Equal("Sweep ", Harness.Label(Tower + "mopUpLabel"));
        }
    }

    [Theory]
    [InlineData(1, 2, "fightButton", "Don’t play too hard.，You are still sweeping the Demon Seal Tower.……")]
    [InlineData(1, 2, "resetButton", "You cannot reset while sweeping.！")]
    [InlineData(0, 3, "mopUpButton", "You are on the highest floor that can be swept.，You need to reset to floor 1 to sweep again.！")]
    public void TheTowerRefusesToFightOrResetWhileSweepingAndToSweepFromTheTop(int status, int cur, string button, string refusal)
    {
        using (Harness game = Open(Floor(cur, 1, 2, status)))
        {
            game.Click(Tower + button);
            Assert.True(Harness.Shows(refusal));
            game.Run(0.5f);
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 8,") && !r.StartsWith("<- 8,1 "));
        }
    }

    [Fact]
    public void RankingSendsTheRequestAndListsTheRowsWhoseHeadShowsThePlayer()
    {
        string rank = "\"8,5\": {" + Ok + ", \"selfinfo\": {\"order\": 0, \"floor\": 1}, \"orderlist\": ["
            + "{\"order\": 1, \"cuser_id\": 2001, \"nickname\": \"Cao Cao\", \"level\": 30, \"hero_id\": 1002, \"battle_num\": 52000, \"floor\": 3}]}";
        using (Harness game = Open(Floor(1), rank))
        {
            game.Click(Tower + "ranking");
            string row = Tower + "RankController(Clone)/ScrollView/ListContent/RankItemRenderer0/";
            Assert.True(game.RunUntil(() => Harness.Label(row + "UserInfo/Name") == "[ff6600]Cao Cao"));
            Assert.Equal("3 Floor", Harness.Label(row + "ProgressInfo/ProgressLabel/Label"));
            Assert.Equal("Not ranked", Harness.Label(Tower + "RankController(Clone)/Background/MineRankSprite/Label"));
            Assert.Equal("1Floor", Harness.Label(Tower + "RankController(Clone)/Background/ProgressLabel/Label"));
            game.Click(row + "Head/Icon");
            Assert.True(game.Received("<- 11,2 {\"user_id\":2001}"));
        }
    }

    [Fact]
    public void TheSpecialRewardPopupsShowTheFloorsRewardsAndCloseLeaves()
    {
        using (Harness game = Open(Floor(2)))
        {
            Assert.Equal("No.2Floor", Harness.Label(Tower + "specialRewardLabel"));
            game.Click(Tower + "specialReward");
            Assert.True(game.RunUntil(() => Harness.Shows("Iron Sword") && Harness.Shows("Silver Pouch")));
            game.Click(Tower + "TowerSpecialReward(Clone)/Close");
            Assert.Null(Harness.Find(Tower + "TowerSpecialReward(Clone)"));
            game.Click(Tower + "rewardPreview");
            game.Sees("Tower 3 Floor");
            Assert.True(Harness.Shows("Tower 2 Floor"));
            game.Click(Tower + "TowerAllSpecialReward(Clone)/close");
            Assert.Null(Harness.Find(Tower + "TowerAllSpecialReward(Clone)"));
            game.Click(Tower + "close");
            Assert.Equal("Activity", ModuleManager.Current.name);
            Assert.Null(Harness.Find("LockDemonTower"));
        }
    }
}
