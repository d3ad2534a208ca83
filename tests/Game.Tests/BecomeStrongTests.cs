/*
 * Tests the task screen and its daily and achievement tabs against scripted replies. 12,1 lists
 * daily tasks, activeness score and chests, 12,4 lists achievements, and 12,2, 12,5 and 12,3 claim
 * a task, an achievement or a chest. Open shows the module as the standard player and clicks the
 * daily tab before any test acts. Tests read labels by scene path, click buttons, and count
 * requests to see that a list is asked for again after a claim. They also check which module a
 * task's button opens and the preset it leaves there.
 */
using Xunit;

public class BecomeStrongTests
{
    /// <summary>
    /// Bare success reply, used for the claim and chest requests whose replies carry nothing else.
    /// </summary>
    private const string Ok = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}}";
    /// <summary>
    /// Rows are addressed by renderer name plus index, such as DailyTasksItemRenderer0 for the
    /// first task.
    /// </summary>
    private const string Row = "BecomeStrong/Canvas/ScrollView/ListContent/";
    /// <summary>
    /// Chest slots are addressed by appending their index after the #.
    /// </summary>
    private const string Chests = "BecomeStrong/Canvas/ActivityGroup/Grid/#";

    // Task 1 claimable, tasks 2 (the lucky box) and 3 (Treasure) under way; chest 30 can be opened.
    private const string Tasks = "\"12,1\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"list_task\": [{\"id\": 1, \"num\": 3, \"finish\": 1}, "
        + "{\"id\": 2, \"num\": 0, \"finish\": 0}, {\"id\": 3, \"num\": 0, \"finish\": 0}], \"score\": 45, \"list_score\": [{\"id\": 30, \"finish\": 1}, {\"id\": 60, \"finish\": 0}]}";

    // Achievement 1 (elite dungeons 2001|2002) at tier NUM, achievement 2 (Formation) under way.
    private static string Achievements(int num, int finish)
    {
        // Wraps the reply under the 12,4 key. The claim test calls Achievement directly because it
        // puts several replies into one array.
        return "\"12,4\": " + Achievement(num, finish);
    }

    private static string Achievement(int num, int finish)
    {
        // A finish of 1 shows the achievement as claimable (Receive). The claim test gives finish
        // 2 in the reply it serves after the claim.
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"list_task\": [{\"id\": 1, \"num\": " + num + ", \"finish\": " + finish + "}, "
            + "{\"id\": 2, \"num\": 5, \"finish\": 0}]}";
    }

    private static Harness Open(params string[] entries)
    {
        Harness game = Harness.Open("BecomeStrong", Harness.Player, entries);
        // Every test begins on the daily tab, whichever tab the screen shows first.
        game.Click("BecomeStrong/Canvas/Top/TabEveryday");
        return game;
    }

    [Fact]
    public void TheDailyTabListsTheTasksAndTheChestsAndAChestOpens()
    {
        using (Harness game = Open(Tasks, Achievements(2001, 1), "\"12,3\": " + Ok))
        {
            // A score of 45 sets the bar to 0.45, so a full bar here stands for 100; the
            // comparison is to three decimals.
            game.Sees("[ffff00]Current Activeness :45[-]");
            Assert.Equal(0.45f, Harness.Find("BecomeStrong/Canvas/ActivityGroup/ProgressBar").GetComponent<UIProgressBar>().value, 3);
            Assert.Equal("Clear 3 dungeons", Harness.Label(Row + "DailyTasksItemRenderer0/TitleLabel"));
            // Task 1 has finish 1, so its button reads Receive. Task 3, in renderer 2, has finish
            // 0, so its button reads Go.
            Assert.Equal("Receive", Harness.Label(Row + "DailyTasksItemRenderer0/Btn/Label"));
            Assert.Equal("Go", Harness.Label(Row + "DailyTasksItemRenderer2/Btn/Label"));
            // Chest slot 1 carries score 60, which follows the list_score order of 30 then 60.
            Assert.Equal("60", Harness.Label(Chests + "1/NumLabel"));
            // The daily tab's badge appears only after some frames, so it is waited for rather
            // than checked at once.
            Assert.True(game.RunUntil(() => Harness.Find("BecomeStrong/Canvas/Top/TabEveryday/NumberFlag") != null));
            Assert.Equal("30", Harness.Label(Chests + "0/NumLabel"));
            // Slot 0 is chest 30, the one with finish 1, so its box sends 12,3 with id 30 before a
            // reward popup follows.
            game.Click(Chests + "0/Box");
            Assert.True(game.Received("<- 12,3 {\"id\":30}"));
            Assert.True(game.RunUntil(() => Harness.Label("RewardPopup(Clone)/List/GoodsItemRenderer0/num") == "10"));
        }
    }

    [Fact]
    public void ClaimingATaskShowsItsRewardThenMarksItAndAsksAgain()
    {
        using (Harness game = Open(Tasks, Achievements(2001, 1), "\"12,2\": " + Ok))
        {
            Assert.True(game.RunUntil(() => Harness.Find(Row + "DailyTasksItemRenderer0/Btn") != null));
            game.Click(Row + "DailyTasksItemRenderer0/Btn");
            // Claiming sends only the task's id.
            Assert.True(game.Received("<- 12,2 {\"id\":1}"));
            // The reward popup shows a Silver Pouch with count 5.
            game.Sees("Silver Pouch");
            Assert.Equal("5", Harness.Label("RewardPopup(Clone)/List/GoodsItemRenderer0/num"));
            // The row reads Received only after the popup is confirmed.
            game.Click("RewardPopup(Clone)/Popup/Confirm");
            Assert.Equal("Received", Harness.Label(Row + "DailyTasksItemRenderer0/Btn/Label"));
            // A second 12,1 request shows that the task list is fetched again after the claim.
            Assert.True(game.RunUntil(() => game.Count("<- 12,1") == 2));
        }
    }

    // A claimable achievement after one under way keeps the tab's badge.
    [Fact]
    public void AClaimableAchievementKeepsItsBadgeWhereverItStands()
    {
        string list = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"list_task\": [{\"id\": 2, \"num\": 5, \"finish\": 0}, {\"id\": 1, \"num\": 2001, \"finish\": 1}]}";
        using (Harness game = Open(Tasks, "\"12,4\": " + list))
        {
            game.Click("BecomeStrong/Canvas/Top/TabAchievement");
            // The tab click raises the 12,4 count to two. The half-second run lets the tab's badge
            // update before it is checked.
            Assert.True(game.RunUntil(() => game.Count("<- 12,4") == 2));
            game.Run(0.5f);
            Assert.NotNull(Harness.Find("BecomeStrong/Canvas/Top/TabAchievement/NumberFlag"));
        }
    }

    // The reward is the tier of achievement_limit that num names (2002: the second).
    [Fact]
    public void ClaimingAnAchievementShowsTheRewardOfItsTier()
    {
        string claimable = Achievement(2002, 1);
        // Three 12,4 replies: two claimable at tier 2002, then one with finish 2. The test waits
        // for the third 12,4 request after the claim.
        using (Harness game = Open(Tasks, "\"12,4\": [" + claimable + ", " + claimable + ", " + Achievement(2002, 2) + "]", "\"12,5\": " + Ok))
        {
            game.Click("BecomeStrong/Canvas/Top/TabAchievement");
            // Waiting for row 1's title makes sure the whole list is built before row 0 is read.
            Assert.True(game.RunUntil(() => Harness.Label(Row + "AchievementItemRenderer1/TitleLabel") == "Collector"));
            // Tier 2002 appears in row 0's text as the elite dungeon it names.
            Assert.Equal("Clear the elite dungeon (2002)", Harness.Label(Row + "AchievementItemRenderer0/InfoLabel"));
            Assert.Equal("Receive", Harness.Label(Row + "AchievementItemRenderer0/Btn/Label"));
            game.Click(Row + "AchievementItemRenderer0/Btn");
            Assert.True(game.Received("<- 12,5 {\"id\":1}"));
            // Count 6 is the reward of the second tier, the one that 2002 selects.
            Assert.True(game.RunUntil(() => Harness.Label("RewardPopup(Clone)/List/GoodsItemRenderer0/num") == "6"));
            game.Click("RewardPopup(Clone)/Popup/Confirm");
            Assert.True(game.RunUntil(() => Harness.Label(Row + "AchievementItemRenderer0/Btn/Label") == "Received"));
            Assert.True(game.RunUntil(() => game.Count("<- 12,4") == 3));
        }
    }

    // The lucky box task opens the events on BoxActivity, a treasure task the bag's treasure tab, a
    // dungeon achievement its elite dungeon; the screen was opened once before and left, so it is made anew.
    [Theory]
    [InlineData("TabEveryday", "DailyTasksItemRenderer1", "MoreActivity")]
    [InlineData("TabEveryday", "DailyTasksItemRenderer2", "Bag")]
    [InlineData("TabAchievement", "AchievementItemRenderer0", "Dungeon")]
    public void AJumpPresetsTheScreenItOpens(string tab, string row, string module)
    {
        // Achievements(2002, 0) keeps the dungeon achievement unfinished at tier 2002, the elite
        // id that the Dungeon case expects to find preset.
        using (Harness game = Harness.Open(module, Harness.Player, Tasks, Achievements(2002, 0)))
        {
            game.Show("BecomeStrong");
            game.Click("BecomeStrong/Canvas/Top/" + tab);
            Assert.True(game.RunUntil(() => Harness.Find(Row + row + "/Btn") != null));
            game.Click(Row + row + "/Btn");
            // The preset is checked only once the current module is the expected one.
            Assert.True(game.RunUntil(() => ModuleManager.Current != null && ModuleManager.Current.name == module));
            if (module == "MoreActivity")
            {
                Assert.Equal("BoxActivity", ModelManager.GetModel<MoreActivityModel>().defaultModule);
            }
            else if (module == "Bag")
            {
                Assert.True(Harness.Find("Bag/Menu/TabTreasure").GetComponent<UIToggle>().value);
            }
            else
            {
                Assert.Equal(2002, ModelManager.GetModel<DungeonModel>().EliteOpenID);
            }
        }
    }

    [Fact]
    public void TappingTheGirlShowsALineThenHidesItAndReturnShowsMain()
    {
        using (Harness game = Open(Tasks, Achievements(2001, 1)))
        {
            game.Click("BecomeStrong/Canvas/Woman");
            Assert.Equal("[ff9494]Finish your tasks and come back to me!", Harness.Label("BecomeStrong/Canvas/TalkBubble/Label"));
            // The bubble is fully visible right after the tap.
            Assert.Equal(1f, Harness.Find("BecomeStrong/Canvas/TalkBubble").GetComponent<UISprite>().alpha);
            game.Run(7f);
            // It has fully faded after seven seconds.
            Assert.Equal(0f, Harness.Find("BecomeStrong/Canvas/TalkBubble").GetComponent<UISprite>().alpha);
            game.Click("BecomeStrong/Canvas/Top/Return");
            // Return leaves the screen for Main.
            Assert.Equal("Main", ModuleManager.Current.name);
        }
    }
}
