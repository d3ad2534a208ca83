/*
 * These tests drive activity screens end to end. Each test opens one module with a fixed player
 * record and canned server replies, then clicks through the UI by hierarchy path. It asserts on
 * label text, button state and the requests the game sent. Replies are JSON entries keyed by a
 * comma-separated pair such as 24,26, and the requests a test expects carry the same pair after a
 * "<- " prefix, followed by compact JSON. Where a reply value is a JSON array, the tests expect a
 * second request with that key and check the screen against the second body. Checks that depend on
 * a reply being handled poll through RunUntil, and each Harness is opened in a using block.
 */
using System;
using System.IO;
using Xunit;

public class ActivityTests
{
    /// <summary>
    /// The single equip entry, etid 21 with item_id 2001, is the item the recast test picks. That
    /// is why its requests carry recastid 21 and its name label reads Iron Sword.
    /// </summary>
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}, "
        + "\"equip\": [{\"etid\": 21, \"item_id\": 2001, \"level\": 1, \"hpos\": 0}]}";
    /// <summary>
    /// This is a bare key-value fragment without braces, so the builders below can splice it in as
    /// the first member of a larger object. Replies that need nothing more write the same result
    /// and msg inside their own braces.
    /// </summary>
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";
    /// <summary>
    /// Pouch (item 3001, 2 pieces) and Sword (item 2001) are the reward entries the tests reuse.
    /// Their names are expected to render as Silver Pouch and Iron Sword.
    /// </summary>
    private const string Pouch = "{\"bid\": 6, \"ctype\": \"item_consume\", \"id\": 3001, \"num\": 2}";
    private const string Sword = "{\"bid\": 1, \"ctype\": \"item\", \"id\": 2001, \"num\": 1}";
    /// <summary>
    /// This is the name label of the first row in the reward popup clone. Tests poll it to tell
    /// that a claim reply was handled and which reward it carried.
    /// </summary>
    private const string RewardName = "RewardPopup(Clone)/List/GoodsItemRenderer0/Name";

    private static Harness Open(string module, params string[] entries)
    {
        return Harness.Open(module, Player, entries);
    }

    /// <summary>
    /// Find's result is dereferenced directly, so a test that may run before the button exists
    /// checks Find first, as the luxury-draw test does.
    /// </summary>
    private static bool Enabled(string path)
    {
        return Harness.Find(path).GetComponent<UIButton>().isEnabled;
    }

    /// <summary>
    /// Unlike the other builders, this returns the whole 24,25 entry, key included, with one row
    /// per comma-separated hget value. For example, "2,1,0" gives sids 1, 2 and 3 with hget 2, 1
    /// and 0, each at cur_num 60.
    /// </summary>
    private static string Milestones(string hgets)
    {
        string[] list = hgets.Split(',');
        string rows = "";
        for (int i = 0; i < list.Length; i++)
        {
            rows += (i > 0 ? ", " : "") + "{\"sid\": " + (i + 1) + ", \"hget\": " + list[i] + ", \"cur_num\": 60}";
        }
        return "\"24,25\": {" + Ok + ", \"listInfo\": [" + rows + "]}";
    }

    [Fact]
    public void ShareGiftsListTheMilestonesAndClaimingOneShowsItsReward()
    {
        using (Harness game = Open("ShareBliss", Milestones("2,1,0"), "\"24,26\": {" + Ok + ", \"rewardinfo\": [" + Pouch + "]}"))
        {
            string row = "ShareBliss/Reward/ListContent/ShareBlissRewardItemRenderer0/";
            Assert.True(game.RunUntil(() => Harness.Label(row + "Title") == "Share with 50 friends"));
            Assert.Equal("[00FF00]60/50[-]", Harness.Label(row + "Progress"));
            Assert.Equal("[00ff00]50[532e2e] to receive", Harness.Label(row + "Condition"));
            game.Click(row + "Get");
            // Claiming the first rendered row is expected to send sid 2, the row listed with hget
            // 1. So the row shown first is not the first one listed.
            Assert.True(game.Received("<- 24,26 {\"sid\":2}"));
            Assert.True(game.RunUntil(() => Harness.Label(RewardName) == "Silver Pouch"));
            // After the claim, the Get button is gone from the row and its NoReach sprite switches
            // to GetBefore.
            Assert.Null(Harness.Find(row + "Get"));
            Assert.Equal("GetBefore", Harness.Find(row + "NoReach").GetComponent<UISprite>().spriteName);
        }
    }

    /// <summary>
    /// hnum becomes the remaining count in the Times label. For example, Bundles(1) renders as 1/3
    /// against pnum 3.
    /// </summary>
    private static string Bundles(int hnum)
    {
        return "{" + Ok + ", \"time_str\": \"12-12 to 12-19\", \"listInfo\": [{\"id\": 7, \"gold\": 100, \"hnum\": " + hnum
            + ", \"pnum\": 3, \"list\": [" + Pouch + "]}]}";
    }

    [Fact]
    public void TheSundriesShopListsBundlesAndBuyingTheLastOneDisablesIt()
    {
        // The 24,30 reply is an array. The first body (hnum 1) fills the list. After the purchase,
        // the test waits for a second 24,30 request and a disabled Change button, which matches
        // the second body's hnum of 0.
        using (Harness game = Open("SundriesShop", "\"24,30\": [" + Bundles(1) + ", " + Bundles(0) + "]", "\"24,31\": {" + Ok + ", \"rewardinfo\": [" + Pouch + "]}"))
        {
            string row = "SundriesShop/Goods/ListContent/SundriesShopGoodItemRenderer0/";
            Assert.True(game.RunUntil(() => Harness.Label(row + "Times") == "[00FF00]Remaining attempts:[-]\n[FFFFFF]1/3"));
            Assert.Equal("[00ff00]12-12 to 12-19", Harness.Label("SundriesShop/ActivityTime/Time"));
            game.Click(row + "Change");
            // The purchase request carries the bundle id 7 and a quantity of 1.
            Assert.True(game.Received("<- 24,31 {\"id\":7,\"num\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(RewardName) == "Silver Pouch"));
            Assert.True(game.RunUntil(() => game.Count("<- 24,30") == 2));
            Assert.True(game.RunUntil(() => !Enabled(row + "Change")));
        }
    }

    private const string Gifts = "ServiceGift/LevelGiftModule(Clone)/Popup/";

    /// <summary>
    /// Builds one row per flag, with day set to index + 1. Day 1 awards Sword and each later day
    /// Pouch, so Days(1, 2) gives day 1 with flag 1 and Sword, and day 2 with flag 2 and Pouch.
    /// </summary>
    private static string Days(params int[] flags)
    {
        string rows = "";
        for (int i = 0; i < flags.Length; i++)
        {
            rows += (i > 0 ? ", " : "") + "{\"day\": " + (i + 1) + ", \"flag\": " + flags[i] + ", \"award\": [" + (i == 0 ? Sword : Pouch) + "]}";
        }
        return "{" + Ok + ", \"dayAwardList\": [" + rows + "]}";
    }

    [Fact]
    public void LoginGiftsListTheDaysAndClaimingADayShowsItsRewards()
    {
        using (Harness game = Open("ServiceGift", "\"24,5\": " + Days(1, 2), "\"24,27\": " + Days(1), "\"24,6\": {\"result\": 1, \"msg\": \"\"}"))
        {
            Assert.True(game.Received("<- 24,5 {}"));
            Assert.True(game.Received("<- 24,27 {}"));
            // ServiceGiftItemRenderer1 is the second row: day 2 with flag 2. Claiming it therefore
            // sends day 2 and shows that day's Pouch as Silver Pouch.
            string row = Gifts + "PnlReward/ListContent/ServiceGiftItemRenderer1/LevleGiftItemRenderer(Clone)/";
            Assert.True(game.RunUntil(() => Harness.Label(row + "Tittle") == "Log in2 Day(s)"));
            Assert.Equal("Log in every day to receive rewards.", Harness.Label(Gifts + "Label"));
            game.Click(row + "BtnReward");
            Assert.True(game.Received("<- 24,6 {\"day\":2}"));
            Assert.True(game.RunUntil(() => Harness.Label(RewardName) == "Silver Pouch"));
            Assert.Equal("Received.", Harness.Label(row + "BtnReward/Label"));
            Assert.False(Enabled(row + "BtnReward"));
            Assert.Null(Harness.Find("City/AnchorTop/SubNavigations/ServiceGift"));
        }
    }

    [Fact]
    public void ALuxuryDayToTopUpOpensTheTopUpWindowAndAClaimableOneIsClaimed()
    {
        // Here the 24,27 days have flags 2, 3 and 4. After the switch to the special tab, row 1
        // (flag 3) offers Top-up and row 2 (flag 4) is a disabled Wait. Row 0 (flag 2) claims day
        // 1 and shows its Sword reward.
        using (Harness game = Open("ServiceGift", "\"24,5\": " + Days(1), "\"24,27\": " + Days(2, 3, 4), "\"24,28\": {\"result\": 1, \"msg\": \"\"}"))
        {
            game.Click(Gifts + "BtnSpecial");
            string row = Gifts + "PnlReward/ListContent/NewServiceGiftItemRenderer";
            Assert.True(game.RunUntil(() => Harness.Label(row + "1/LevleGiftItemRenderer(Clone)/BtnReward/Label") == "Top-up"));
            Assert.Equal("Wait", Harness.Label(row + "2/LevleGiftItemRenderer(Clone)/BtnReward/Label"));
            Assert.False(Enabled(row + "2/LevleGiftItemRenderer(Clone)/BtnReward"));
            // Standard error is captured only around the Top-up click, so any text containing
            // Error written while the recharge window opens fails the test. It is restored before
            // the assertions run.
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            game.Click(row + "1/LevleGiftItemRenderer(Clone)/BtnReward");
            Console.SetError(error);
            Assert.DoesNotContain("Error", log.ToString());
            Assert.Equal("Top-up", Harness.Label("RechargePopup(Clone)/Title"));
            game.Click("RechargePopup(Clone)/BtnClose");
            // The test waits for a third 24,27 request before claiming row 0.
            Assert.True(game.RunUntil(() => game.Count("<- 24,27") == 3));
            game.Click(row + "0/LevleGiftItemRenderer(Clone)/BtnReward");
            Assert.True(game.Received("<- 24,28 {\"day\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(RewardName) == "Iron Sword"));
        }
    }

    [Fact]
    public void TheUltimateRewardIsClaimedOnceTheCreditsAreReached()
    {
        // scoreCur equals scoreMax, so the credits are reached. The second reply differs only in
        // levelSpec 1, which the test expects to show as Received with a disabled button once the
        // popup is reopened.
        string info = "{" + Ok + ", \"scoreCur\": 100, \"scoreMax\": 100, \"levelSpec\": 0, \"item_reward\": [" + Sword + "]}";
        using (Harness game = Open("LuxuryDraw", "\"24,34\": [" + info + ", " + info.Replace("\"levelSpec\": 0", "\"levelSpec\": 1") + "]", "\"24,35\": {" + Ok + "}"))
        {
            Assert.True(game.Received("<- 24,34 {}"));
            game.Click("LuxuryDraw/BtnReward");
            string button = "LuxuryDraw/RewardPopup/Canvas/BtnReward";
            // The popup button exists only after a reply is handled, so Find is checked before
            // Enabled.
            Assert.True(game.RunUntil(() => Harness.Find(button) != null && Enabled(button)));
            Assert.Equal("Receive", Harness.Label(button + "/Label"));
            game.Click(button);
            Assert.True(game.Received("<- 24,35 {}"));
            Assert.True(game.RunUntil(() => Harness.Label(RewardName) == "Iron Sword"));
            Assert.True(game.RunUntil(() => game.Count("<- 24,34") == 2));
            game.Run(0.5f);
            game.Click("LuxuryDraw/BtnReward");
            Assert.Equal("Received.", Harness.Label(button + "/Label"));
            Assert.False(Enabled(button));
        }
    }

    /// <summary>
    /// Builds the 23,1 body. Its reward_cd is the countdown in seconds that the tests below compare
    /// against the time label and the button state.
    /// </summary>
    private static string Online(int id, int action, int cd)
    {
        return "{" + Ok + ", \"awardList\": {\"id\": " + id + ", \"action\": " + action + ", \"reward_cd\": " + cd + ", \"online_award\": [" + Pouch + "]}}";
    }

    [Fact]
    public void TheOnlineRewardCountsDownAndTheLastClaimClosesTheScreen()
    {
        using (Harness game = Open("OnlineReward", "\"23,1\": " + Online(7, 1, 3700), "\"23,2\": {\"result\": 1, \"msg\": \"\"}"))
        {
            // 3700 seconds is 1 hour, 1 minute and 40 seconds. The expected 01:01:39 is that value
            // one second into the countdown.
            Assert.True(game.RunUntil(() => Harness.Label("OnlineReward/Canvas/TimePanel/LabelTime") == "01:01:39"));
            game.Click("OnlineReward/Canvas/BtnReward");
            Assert.True(game.Received("<- 23,2 {\"id\":7}"));
            Assert.True(game.RunUntil(() => Harness.Label(RewardName) == "Silver Pouch"));
            Assert.True(game.RunUntil(() => Harness.Find("OnlineReward") == null));
            Assert.Null(Harness.Find("City/AnchorTop/SubNavigations/OnlineReward"));
        }
    }

    [Fact]
    public void TheOnlineClaimIsEnabledWhenTheCountdownEnds()
    {
        // The first body counts down only 2 seconds, so the button starts disabled and becomes
        // enabled when the countdown runs out. After id 1 is claimed, the second body, at 600
        // seconds, is expected to disable it again.
        using (Harness game = Open("OnlineReward", "\"23,1\": [" + Online(1, 0, 2) + ", " + Online(2, 0, 600) + "]", "\"23,2\": {\"result\": 1, \"msg\": \"\"}"))
        {
            Assert.True(game.RunUntil(() => Harness.Find("OnlineReward/Canvas/RewardPanel/RewardList/GoodsItemRenderer(Clone)") != null));
            Assert.False(Enabled("OnlineReward/Canvas/BtnReward"));
            Assert.True(game.RunUntil(() => Enabled("OnlineReward/Canvas/BtnReward")));
            game.Click("OnlineReward/Canvas/BtnReward");
            Assert.True(game.Received("<- 23,2 {\"id\":1}"));
            Assert.True(game.RunUntil(() => game.Count("<- 23,1") == 2));
            Assert.True(game.RunUntil(() => !Enabled("OnlineReward/Canvas/BtnReward")));
        }
    }

    [Fact]
    public void ARipeFruitCanBeEaten()
    {
        // With status 1, the test expects the talk line and the Eat button. After eating, the
        // button is expected to be gone and the line to change.
        using (Harness game = Open("EatFruit", "\"24,1\": {" + Ok + ", \"status\": 1}", "\"24,2\": {\"result\": 1, \"msg\": \"\"}"))
        {
            Assert.True(game.RunUntil(() => Harness.Label("EatFruit/TalkCanvas/Label") == "[5E1F00]Do leave some\nfor me.！[-]"));
            game.Click("EatFruit/MoveCanvas/EatBtn");
            Assert.True(game.Received("<- 24,2 {}"));
            game.Sees("Congratulations. You obtained50 Vit");
            Assert.Equal("[5E1F00]No!!~~~[-]", Harness.Label("EatFruit/TalkCanvas/Label"));
            Assert.Null(Harness.Find("EatFruit/MoveCanvas/EatBtn"));
        }
    }

    [Fact]
    public void TheTopUpGiveawayShowsTodayAndReceivesItsGift()
    {
        // Day 1 has cgold 80 against ngold 60, giving the 80/60 label. The day 999 entry is not a
        // preview row, since row 1 is expected absent; instead, its 300 target shows in the
        // luxury-box text as 80/300.
        string day = "{\"day\": 1, \"ngold\": 60, \"cgold\": 80, \"has\": 1, \"reward\": [" + Pouch + "]}";
        string luxury = "{\"day\": 999, \"ngold\": 300, \"cgold\": 80, \"has\": 0, \"reward\": [" + Sword + "]}";
        using (Harness game = Open("RechargeRelax", "\"24,32\": {" + Ok + ", \"curDay\": 1, \"remainingTime\": 90061, \"time_str\": \"12-13 to 12-20\", \"listvo\": [" + day + ", " + luxury + "]}", "\"24,33\": {" + Ok + "}"))
        {
            Assert.True(game.RunUntil(() => Harness.Label("RechargeRelax/PreviewCanvas/DayRechargeLabel") == "Today's Top-up:[00ff00]80/60[-]"));
            // 90061 seconds is 86400 + 3600 + 61: one day, one hour, one minute and one second.
            // StartsWith stops before the last seconds digit, so the check holds whether or not
            // the countdown has ticked.
            Assert.StartsWith("Remaining time:1Day(s)1hours01Min(s)0", Harness.Label("RechargeRelax/PreviewCanvas/SurTimeLabel"));
            game.Click("RechargeRelax/PreviewCanvas/ScrollView/ListContent/RewardPreviewItemRenderer0/Preview");
            Assert.Equal("No.1-Day chest", Harness.Label("RewardPreviewPopup(Clone)/Title"));
            Assert.Null(Harness.Find("RechargeRelax/PreviewCanvas/ScrollView/ListContent/RewardPreviewItemRenderer1"));
            game.Click("RechargeRelax/Top/LuxuryBox");
            Assert.True(Harness.Shows("Luxury Chest Preview"));
            Assert.True(Harness.Shows("[f9fc06]Current Top-up : [-][ff0600]80/300[-]"));
            game.Click("RechargeRelax/Center/ReceiveBtn");
            Assert.True(game.Received("<- 24,33 {\"day\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label("RechargeRelax/Center/ReceiveBtn/Label") == "Received."));
            Assert.False(Enabled("RechargeRelax/Center/ReceiveBtn"));
        }
    }

    [Fact]
    public void RecastPicksAnItemPreviewsItsReturnAndRecastsIt()
    {
        // The preview popup is expected to list the Pouch from this reply beside the picked Iron
        // Sword, and the money label to show the reply's gold of 20.
        string recast = "{" + Ok + ", \"reward_info\": [{\"bid\": 9, \"id\": 99902, \"num\": 2000}, " + Pouch + "], \"gold\": 20}";
        using (Harness game = Open("DragonRecast", "\"26,4\": " + recast))
        {
            Assert.False(Enabled("DragonRecast/Materials/BtnRecast"));
            game.Click("DragonRecast/Materials/Item");
            game.Click("DragonSelect(Clone)/Tabs/Equip");
            game.Click("DragonSelect(Clone)/List/GoodsItemRenderer0");
            // Picking the item sends this request with is_start 0, and pressing Recast sends it
            // again with is_start 1. After that, the money label, the picked item and the Recast
            // button are expected to be cleared or disabled.
            Assert.True(game.Received("<- 26,4 {\"type\":2,\"recastid\":21,\"is_start\":0}"));
            Assert.True(game.RunUntil(() => Harness.Label("DragonRecast/Bottom/Money/LabelMoney") == "20"));
            Assert.Null(Harness.Find("DragonSelect(Clone)"));
            Assert.Equal("Iron Sword", Harness.Label("DragonRecast/Materials/Item/GoodsItemRenderer(Clone)/Name"));
            game.Click("DragonRecast/Border/BtnPreview");
            string returned = "DragonRecast/RewardPopup/Popup/RewardInfo/RewardPanel/#";
            Assert.Equal("Silver Pouch", Harness.Label(returned + "1/Name"));
            Assert.Equal("Iron Sword", Harness.Label(returned + "2/Name"));
            game.Click("DragonRecast/RewardPopup/Popup/Confirm");
            game.Click("DragonRecast/Materials/BtnRecast");
            Assert.True(game.Received("<- 26,4 {\"type\":2,\"recastid\":21,\"is_start\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label("DragonRecast/Bottom/Money/LabelMoney") == ""));
            Assert.Null(Harness.Find("DragonRecast/Materials/Item/GoodsItemRenderer(Clone)"));
            Assert.False(Enabled("DragonRecast/Materials/BtnRecast"));
            game.Click("DragonRecast/Border/BtnShop");
            Assert.True(game.Received("<- 22,5 {}"));
        }
    }

    [Fact]
    public void TheTimeLimitedHeroSummonsAndRevealsTheHero()
    {
        // free_time 1 with gold_cost 0 makes the buy cost read Free. The rank entry renders as
        // rank, a dot and the nickname.
        string list = "{" + Ok + ", \"listVO\": {\"my_rank\": 12, \"my_core\": 40, \"next_num\": 3, \"gold_cost\": 0, \"free_time\": 1, \"heroList\": [1001], "
            + "\"rankListVO\": [{\"rank\": \"1\", \"nickname\": \"Cao Cao\", \"score\": 300}]}}";
        string buy = "{" + Ok + ", \"listVO\": {\"heroid\": 1001, \"my_rank\": 101, \"my_core\": 50, \"next_num\": 0, \"gold_cost\": 280, \"free_time\": 0}, \"rankListVO\": []}";
        // The 35,2 reply is an array. The first body has next_num 0 and my_rank 101, which the
        // test expects as the five-star line and a 100+ rank. The second body has next_num 2 and
        // is expected to produce the buy-2-more-times line after the second purchase.
        using (Harness game = Open("LimitHero", "\"35,1\": " + list, "\"35,2\": [" + buy + ", " + buy.Replace("\"next_num\": 0", "\"next_num\": 2") + "]"))
        {
            Assert.True(game.RunUntil(() => Harness.Label("LimitHero/Ranks/LimitHeroRankRender0/Name") == "1.Cao Cao"));
            Assert.Equal("Free", Harness.Label("LimitHero/Buy/Cost"));
            game.Click("LimitHero/Buy");
            Assert.True(game.Received("<- 35,2 {\"type\":2}"));
            Assert.True(game.RunUntil(() => Harness.Label("LimitHero/Show/Infomation/Name") == "Guan Yu"));
            Assert.Equal("[00ffff]This Summon God will grant you[ff6600]5-Star Heroes[-]![-]", Harness.Label("LimitHero/Show/Infomation/Times"));
            Assert.Equal("[ff6600]Ranking:[-] [00ff00]100+", Harness.Label("LimitHero/Show/Infomation/Check/Rank"));
            Assert.Equal("280", Harness.Label("LimitHero/Show/Infomation/Buy/Cost"));
            game.Click("LimitHero/Show/Infomation/Buy");
            Assert.True(game.RunUntil(() => game.Count("<- 35,2 {\"type\":2}") == 2));
            Assert.True(game.RunUntil(() => Harness.Label("LimitHero/Show/Infomation/Times") == "[00ffff]Buy[00ff00]2[-] more times，Next Summon God will grant [ff6600]5-Star Heroes[-]![-]"));
            game.Click("LimitHero/Show/Infomation/Close");
            Assert.Null(Harness.Find("LimitHero/Show"));
        }
    }
}
