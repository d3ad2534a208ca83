using System.Linq;
using UnityEngine;
using Xunit;

public class GhostTests
{
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"ext_icon\": [0, 0, 0, 0, 0, 0, 0, 0, 1]}}";

    // CUR of 10 attempts used; demons FIRST, 102..105; targets TARGET, 106..108.
    private static string List(int cur, int target, int first = 101)
    {
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"cur\": " + cur + ", \"max\": 10, \"gold\": 20, \"num\": 47, \"ghost_gas\": \"500\", "
            + "\"choose\": [{\"pos\": 1, \"targetid\": " + first + "}, {\"pos\": 2, \"targetid\": 102}, {\"pos\": 3, \"targetid\": 103}, {\"pos\": 4, \"targetid\": 104}, {\"pos\": 5, \"targetid\": 105}], "
            + "\"target\": {\"title\": \"Four Fiends\", \"list\": [{\"pos\": 1, \"target\": " + target + ", \"status\": 0}, {\"pos\": 2, \"target\": 106, \"status\": 0}, "
            + "{\"pos\": 3, \"target\": 107, \"status\": 0}, {\"pos\": 4, \"target\": 108, \"status\": 0}]}}";
    }

    private static string Exchange(int status)
    {
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"gold\": 30, \"change\": ["
            + "{\"exid\": 1, \"status\": " + status + ", \"reward\": {\"ctype\": \"item_consume\", \"id\": 3001, \"num\": 500}}, "
            + "{\"exid\": 2, \"status\": 0, \"reward\": {\"ctype\": \"item_consume\", \"id\": 3001, \"num\": 900}}]}";
    }

    private static Harness Open(string list, int status = 0)
    {
        Harness game = Harness.Open("Ghost", Player, "\"7,1\": " + list, "\"7,2\": " + List(3, 101, 109), "\"7,3\": " + List(3, 109),
            "\"7,4\": " + Exchange(status), "\"7,5\": {\"result\": 1, \"msg\": \"\"}", "\"7,6\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}}");
        Assert.True(game.Received("<- 7,1"));
        Assert.True(game.RunUntil(() => Harness.Label("Ghost/ghostChoose/todayTimes").StartsWith("Today")));
        return game;
    }

    private static string[] Icons(string grid)
    {
        Transform t = Harness.Find(grid).transform;
        return Enumerable.Range(0, t.childCount).Select(i => UnityHelper.GetSprite(t.GetChild(i), "Icon").spriteName).ToArray();
    }

    [Fact]
    public void OpeningShowsTheFiveDemonsTheFourTargetsAndTheAttemptsLeft()
    {
        using (Harness game = Open(List(2, 101)))
        {
            Assert.Equal("Today’s hunt attempts：[00FF00]8/10[-]", Harness.Label("Ghost/ghostChoose/todayTimes"));
            Assert.Equal(new[] { "ghost_101", "ghost_102", "ghost_103", "ghost_104", "ghost_105" }, Icons("Ghost/ghostChoose/grid"));
            Assert.Equal(new[] { "ghost_101", "ghost_106", "ghost_107", "ghost_108" }, Icons("Ghost/ghostTarget/grid"));
            Assert.Equal("Four Fiends", Harness.Label("Ghost/ghostTarget/ghostCombineName"));
            Assert.Equal("47/141", Harness.Label("Ghost/ghostChoose/Ghost/Label"));
            game.Click("Ghost/closeDesc");
            Assert.Null(Harness.Find("Ghost/desctiptionPanel"));
            game.Click("Ghost/desc");
            Assert.NotNull(Harness.Find("Ghost/desctiptionPanel"));
        }
    }

    // Passing over a listed target asks first.
    [Theory]
    [InlineData(101, 2, true)]
    [InlineData(101, 1, false)]
    public void CatchingAsksFirstOnlyWhenPassingOverAListedTarget(int target, int pos, bool asks)
    {
        using (Harness game = Open(List(2, target)))
        {
            game.Click("Ghost/ghostChoose/grid/#" + (pos - 1));
            Assert.Equal(asks, Harness.Shows("The target demon is in the list.，Are you sure you don’t want to catch them?？"));
            if (asks)
            {
                Assert.Equal(0, game.Count("<- 7,2"));
                game.Click("Alert(Clone)/Buttons/Yes");
            }
            Assert.True(game.Received("<- 7,2 {\"pos\":" + pos + "}"));
            Assert.True(game.RunUntil(() => Icons("Ghost/ghostChoose/grid")[0] == "ghost_109"));
            Assert.Equal("Today’s hunt attempts：[00FF00]7/10[-]", Harness.Label("Ghost/ghostChoose/todayTimes"));
        }
    }

    [Fact]
    public void DecliningToPassOverATargetSendsNothingAndFreesTheScreen()
    {
        using (Harness game = Open(List(2, 101)))
        {
            game.Click("Ghost/ghostChoose/grid/#1");
            Assert.NotNull(Harness.Find("Ghost/BoxColider/Overlay"));
            game.Click("Alert(Clone)/Buttons/No");
            Assert.Null(Harness.Find("Ghost/BoxColider/Overlay"));
            Assert.Equal(0, game.Count("<- 7,2"));
        }
    }

    [Theory]
    [InlineData(10, 101, "No more demon hunt attempts left.！")]
    [InlineData(2, 101, "Current target demon，Confirm refresh")]
    [InlineData(2, 109, null)]
    public void RefreshingIsRefusedWithNoAttemptsLeftAndAskedWithATargetListed(int cur, int target, string shown)
    {
        using (Harness game = Open(List(cur, target)))
        {
            game.Click("Ghost/refresh");
            if (shown != null)
            {
                Assert.True(Harness.Shows(shown));
            }
            if (cur == 10)
            {
                game.Run(0.5f);
                Assert.Equal(0, game.Count("<- 7,3"));
                return;
            }
            if (shown != null)
            {
                game.Click("Alert(Clone)/Buttons/Yes");
            }
            Assert.True(game.Received("<- 7,3"));
            Assert.True(game.RunUntil(() => Icons("Ghost/ghostTarget/grid")[0] == "ghost_109"));
        }
    }

    [Fact]
    public void TheRewardPanelListsTheRewardsAndAClaimableOneIsClaimed()
    {
        using (Harness game = Open(List(2, 101), 1))
        {
            Assert.True(game.Received("<- 7,4"));
            game.Run(0.5f);
            int asked = game.Count("<- 7,4");
            game.Click("Ghost/reward");
            Assert.True(game.RunUntil(() => game.Count("<- 7,4") == asked + 1));
            Assert.True(game.RunUntil(() => Harness.Find("Ghost/rewardPanel/grid").transform.childCount == 2));
            Assert.Equal("Current Demon Spirit: 47", Harness.Label("Ghost/rewardPanel/nowGas"));
            Assert.Equal("Cost:   30", Harness.Label("Ghost/rewardPanel/RefreshCost"));
            Assert.Equal("500", Harness.Label("Ghost/rewardPanel/grid/#0/Goods/num"));
            game.Click("Ghost/getReward");
            Assert.True(game.Received("<- 7,5 {}"));
            Assert.True(game.RunUntil(() => Harness.Find("RewardPopup(Clone)/List/GoodsItemRenderer0") != null));
        }
    }

    // With nothing to claim, claiming is refused, and refreshing too once the attempts are used up.
    [Theory]
    [InlineData(10)]
    [InlineData(2)]
    public void RefreshingRewardsIsRefusedOnlyWithNothingLeftToDo(int cur)
    {
        using (Harness game = Open(List(cur, 101)))
        {
            game.Click("Ghost/reward");
            game.Run(0.5f);
            game.Click("Ghost/getReward");
            Assert.True(Harness.Shows("No available rewards.！"));
            Assert.Equal(0, game.Count("<- 7,5"));
            game.Click("Ghost/rewardPanel/Refresh");
            if (cur == 10)
            {
                Assert.True(Harness.Shows("No more demon hunt attempts left.！"));
                return;
            }
            Assert.True(Harness.Shows("Refreshing rewards will replace the current rewards.，Do you want to continue ？"));
            int asked = game.Count("<- 7,4");
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received("<- 7,6"));
            game.Sees("Refreshed successfully");
            Assert.True(game.RunUntil(() => game.Count("<- 7,4") == asked + 1));
        }
    }
}
