/*
 * Tests the chest screen. Replies builds city replies for a player who holds the given direct
 * items, a 22,8 chest list with chests 1 to 3, a 3,13 open reply and any extra entries. Open
 * enters the city, shows BoxActivity, checks that the chest list was requested and runs a quarter
 * second. ClickChest and Count find chest renderers by their order under the canvas, so ctid maps
 * to index ctid - 1, and that order must match the 22,8 list. Tests then check the open and
 * purchase requests sent, and the messages shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoxActivityTests
{
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";
    /// <summary>
    /// Open reply returning two of one item, shown in the reward popup.
    /// </summary>
    private const string Reward = "\"3,13\": {" + Ok + ", \"list\": [{\"bid\": 6, \"id\": 3001, \"num\": 2}]}";

    // The player holding DIRECT items; the chests of the 22,8 reply are ctid 1 to 3 in that order.
    private static string Replies(string direct, int freeCtime, params string[] entries)
    {
        string player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}, \"direct\": [" + direct + "]}";
        // Chests 1 and 2 get ctime -1, and chest 3 takes freeCtime. With 0, chest 3 opens for
        // free; with 3600 it shows the countdown 01:00:00.
        string chests = "\"22,8\": {" + Ok + ", \"list\": [{\"ctid\": 1, \"ctime\": -1}, {\"ctid\": 2, \"ctime\": -1}, {\"ctid\": 3, \"ctime\": " + freeCtime
            + "}], \"dis\": \"8\", \"time_str\": \"3 days\"}";
        return Harness.CityReplies(player, new[] { chests, Reward }.Concat(entries).ToArray());
    }

    private static Harness Open(string replies)
    {
        Harness game = new Harness(replies);
        game.EnterCity();
        game.Show("BoxActivity");
        Assert.True(game.Received("<- 22,8"));
        game.Run(0.25f);
        return game;
    }

    private static void ClickChest(Harness game, int ctid)
    {
        // An index past the last renderer throws, so ctid must lie between 1 and the number of
        // chests shown.
        UICamera.Click(Harness.Find("BoxActivity/Canvas").GetComponentsInChildren<BoxActivityItemRenderer>()[ctid - 1].gameObject);
        game.Run(0.25f);
    }

    private static string Count(int ctid, string part)
    {
        // Reads the Box or Key count label under the chest's Item/Bg.
        return Harness.Find("BoxActivity/Canvas").GetComponentsInChildren<BoxActivityItemRenderer>()[ctid - 1].transform.Find("Item/Bg/" + part + "/Label").GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheChestsShowTheOwnedBoxesAndKeysAndTheCopperChestOpensWithItsBox()
    {
        using (Harness game = Open(Replies("{\"etid\": 11, \"item_id\": 70003, \"num\": 2}, {\"etid\": 12, \"item_id\": 71003, \"num\": 1}, {\"etid\": 13, \"item_id\": 70001, \"num\": 1}", 3600)))
        {
            // The counts come from the direct items: chest 1 shows 2 boxes and 1 key, while chest
            // 2 shows no box.
            Assert.Equal("2", Count(1, "Box"));
            Assert.Equal("1", Count(1, "Key"));
            Assert.Equal("0", Count(2, "Box"));
            Assert.True(Harness.Shows("Time-limited 8Off"));
            Assert.True(Harness.Shows("[42ff00]01:00:00Free"));
            // Chest 3 is opened with the held etid 13 and a count of 1, even while its free timer
            // runs.
            ClickChest(game, 3);
            Assert.True(game.Received("<- 3,13 {\"type\":1,\"etid\":13,\"num\":1}"));
        }
    }

    [Fact]
    public void TheFreeChestOpensForFreeAndShowsTheRewards()
    {
        using (Harness game = Open(Replies("", 0)))
        {
            ClickChest(game, 3);
            // When the chest is free, the request carries is_free 3 instead of an etid.
            Assert.True(game.Received("<- 3,13 {\"type\":1,\"is_free\":3}"));
            // The popup is looked up both through the harness and through GameObject.Find.
            Assert.True(game.RunUntil(() => Harness.Find("RewardPopup(Clone)") != null || GameObject.Find("RewardPopup(Clone)") != null));
        }
    }

    [Theory]
    [InlineData("", "Need1Copper ChestandCopper Key")]
    [InlineData("{\"etid\": 13, \"item_id\": 71001, \"num\": 1}", "Need1Copper Chest")]
    public void TheCopperChestWithoutItsBoxAsksForIt(string direct, string message)
    {
        using (Harness game = Open(Replies(direct, 3600)))
        {
            ClickChest(game, 3);
            game.Sees(message);
            // Missing items only produce the message, and no 3,13 request is sent.
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 3,13"));
        }
    }

    [Fact]
    public void OpeningAChestBuysTheMissingBoxThenTheKeyThenUsesTheBox()
    {
        // A push follows the purchase reply and adds the item with etid 21 to the direct items,
        // which the later open request uses.
        string buy = "\"22,4\": {\"result\": 1, \"msg\": \"\"}, \"22,4 push\": [{\"module\": 2, \"cmd\": 2, \"data\": {\"direct\": [{\"etid\": 21, \"item_id\": 70002, \"num\": 1}]}}]";
        using (Harness game = Open(Replies("", -1, buy)))
        {
            // With nothing held, OneBtn leads to two 22,4 purchases in turn, then 3,13 with the
            // pushed etid 21.
            ClickChest(game, 2);
            game.Click("BoxActivity/BoxActivityBuyCanvas/Win/OneBtn");
            Assert.True(game.Received("<- 22,4 {\"shopid\":7101,\"num\":1,\"type\":1}"));
            Assert.True(game.Received("<- 22,4 {\"shopid\":7102,\"num\":1,\"type\":1}"));
            Assert.True(game.Received("<- 3,13 {\"type\":1,\"etid\":21,\"num\":1}"));
            game.Sees("You've obtained：");

            game.Click("BoxActivity/RewardPopup/Popup/Confirm");
            // Confirming the rewards asks for the chest list a second time.
            Assert.True(game.RunUntil(() => game.Count("<- 22,8") == 2));
        }
    }

    [Fact]
    public void AFailedPurchaseShowsItsMessageAndStops()
    {
        // A 22,4 reply with result 0 carries the message to show.
        using (Harness game = Open(Replies("", -1, "\"22,4\": {\"result\": 0, \"status\": 0, \"msg\": \"Not enough ingots\"}")))
        {
            ClickChest(game, 2);
            game.Click("BoxActivity/BoxActivityBuyCanvas/Win/TenBtn");
            game.Sees("Not enough ingots");
            // Exactly one purchase goes out; no second purchase and no open follow it.
            Assert.Single(game.Server.Requests, r => r.StartsWith("<- 22,4"));
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 3,13"));
        }
    }
}
