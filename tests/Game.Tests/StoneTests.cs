/*
 * Exercises the runestone screen: the package and detail popup, replacing and inserting stones,
 * appraisal with its perfect option, smelting three stones and selling the ticked ones. Open
 * starts the Stone module with canned replies for commands 40,1 to 40,6 and asserts the 40,1 list
 * request. The later replies carry only the changed fields of stones, matched by etid, and the
 * smelt and sell replies clear stones with a num of 0. Assertions read labels by scene path, so
 * the paths and formatted strings are tied to the screen's layout and text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoneTests
{
    private const string Ok = "{\"result\": 1, \"msg\": \"\"}";
    private const string Identify = "Stone/Identify/";
    private const string Seller = "Stone/Seller/";

    // Fushi 501, 502 of quality 1, 511 of quality 2; 13 is appraised to the end and inserted.
    private const string Stones = "["
        + "{\"etid\": 11, \"item_id\": 501, \"num\": 1, \"level\": 1, \"is_can\": 1, \"suit\": 0, \"wash_add\": [{\"type\": 2, \"value\": 50, \"cu\": 1}]}, "
        + "{\"etid\": 12, \"item_id\": 502, \"num\": 2, \"level\": 0, \"is_can\": 1, \"suit\": 0, \"wash_add\": []}, "
        + "{\"etid\": 13, \"item_id\": 501, \"num\": 1, \"level\": 3, \"is_can\": 0, \"suit\": 1, \"wash_add\": [{\"type\": 2, \"value\": 80, \"cu\": 1}, {\"type\": 32, \"value\": 55, \"cu\": 10}]}, "
        + "{\"etid\": 14, \"item_id\": 511, \"num\": 1, \"level\": 0, \"is_can\": 1, \"suit\": 0, \"wash_add\": []}, "
        + "{\"etid\": 15, \"item_id\": 502, \"num\": 1, \"level\": 0, \"is_can\": 0, \"suit\": 0, \"wash_add\": []}]";

    /// <summary>
    /// The extra text goes between the stones array and the closing brace, so it must start with a
    /// comma, as the 40,3 reward does.
    /// </summary>
    private static string Reply(string stones, string more = "")
    {
        return "{\"actionResult\": " + Ok + ", \"stones\": " + stones + more + "}";
    }

    private static Harness Open(string stones = Stones)
    {
        // The 40,2 reply gives etid 11 level 2 and adds a type 32 attribute of value 35. The 40,3
        // smelt reply zeroes 11, 12 and 15, adds etid 16 and rewards item 3001.
        Harness game = Harness.Open("Stone", Harness.Player, "\"40,1\": " + Reply(stones),
            "\"40,2\": " + Reply("[{\"etid\": 11, \"level\": 2, \"wash_add\": [{\"type\": 2, \"value\": 50, \"cu\": 1}, {\"type\": 32, \"value\": 35, \"cu\": 10}]}]"),
            "\"40,3\": " + Reply("[{\"etid\": 11, \"num\": 0}, {\"etid\": 12, \"num\": 0}, {\"etid\": 15, \"num\": 0}, {\"etid\": 16, \"item_id\": 511, \"num\": 1, \"is_can\": 1, \"wash_add\": []}]",
                ", \"reward\": [{\"ctype\": \"item_consume\", \"id\": 3001, \"num\": 800}]"),
            "\"40,4\": " + Reply("[{\"etid\": 11, \"num\": 0}, {\"etid\": 12, \"num\": 0}]"),
            "\"40,5\": " + Reply("[]"), "\"40,6\": " + Reply("[]"));
        Assert.True(game.Received("<- 40,1"));
        return game;
    }

    /// <summary>
    /// Runs a quarter second after the click so the panel's labels are in place before the callers
    /// read them.
    /// </summary>
    private static void OpenIdentify(Harness game)
    {
        game.Click("Stone/Menu/Identify");
        game.Run(0.25f);
    }

    // A free stone is replaced by one put on, one in a slot by one inserted; one appraised to the end is refused.
    [Theory]
    [InlineData(1, "Runestone of Might", "+1", "Attack+50 [00ff00](Max100)[-]", "StonePutOnRender0", "<- 40,5 {\"etid\":12,\"pos\":0}")]
    [InlineData(3, "Runestone of Might", "+3", "Attack+80 [00ff00](Max100)[-]\nDamage+5.5% [00ff00](Max10)[-]", "StoneInsertRender0", "<- 40,6 {\"etid\":11,\"pos\":1}")]
    public void TheDetailPopupShowsTheStoneAndGoesToAppraiseOrReplaceIt(int part, string name, string level, string attributes, string row, string request)
    {
        using (Harness game = Open())
        {
            // Part n is the n-th stone of the list, so part 1 is etid 11 at level 1 and part 3 is
            // etid 13 at level 3 with two attributes.
            Assert.True(game.RunUntil(() => Harness.Find("Stone/Package/Part" + part) != null));
            game.Click("Stone/Package/Part" + part);
            Assert.Equal(name, Harness.Label("StonePopup(Clone)/Name"));
            Assert.Equal(level, Harness.Label("StonePopup(Clone)/Level"));
            // A type 32 value is shown divided by ten as a percent, so 55 reads as Damage+5.5%.
            Assert.Equal(attributes, Harness.Label("StonePopup(Clone)/Attribute"));

            game.Click("StonePopup(Clone)/Replace");
            Assert.Null(Harness.Find("StonePopup(Clone)"));
            Assert.Equal("Choose runestone.", Harness.Label("Stone/StoneListPopup(Clone)/Top/Title"));
            // Picking a row sends the replace request and closes the list; part 1 expects 40,5 for
            // etid 12, and part 3 expects 40,6 for etid 11.
            game.Click("Stone/StoneListPopup(Clone)/ScrollView/ListContent/" + row + "/Insert");
            Assert.True(game.Received(request));
            Assert.Null(Harness.Find("Stone/StoneListPopup(Clone)"));

            game.Click("Stone/Package/Part" + part);
            game.Click("StonePopup(Clone)/Identify");
            Assert.Equal(attributes, Harness.Label(Identify + "Top/Attribute/Label"));
            game.Click(Identify + "Top/Identify");
            if (part == 3)
            {
                Assert.True(Harness.Shows("This runestone has reached the highest appraisal level.!"));
                Assert.Equal(0, game.Count("<- 40,2"));
            }
            else
            {
                // The expected text stops after etid, so later fields such as perfect are not
                // checked here.
                Assert.True(game.Received("<- 40,2 {\"etid\":11"));
            }
            // Leaves the appraise panel through the menu before clicking the part again, so Close
            // is tested on a freshly opened popup.
            game.Click("Stone/Menu/Package");
            game.Click("Stone/Package/Part" + part);
            game.Click("StonePopup(Clone)/Close");
            Assert.Null(Harness.Find("StonePopup(Clone)"));
        }
    }

    // AutoPut goes through the appraisable free stones in turn; the filter picks the quality.
    [Fact]
    public void TheStoneToAppraiseIsPickedFromTheListOrPutInInTurnAndFiltered()
    {
        using (Harness game = Open())
        {
            // The popup's level buttons, as its prefab lays them out.
            GameObject grid = new GameObject("Grid");
            // The Grid is parented to the loaded popup asset, so the popup opened later has the
            // Button1 to Button5 that the quality click below needs.
            grid.transform.SetParent(AssetManager.LoadAtModule("StoneQuality2Popup", "Stone").transform, false);
            for (int i = 1; i <= 5; i++)
            {
                GameObject button = new GameObject("Button" + i);
                button.AddComponent<UIButton>();
                button.transform.SetParent(grid.transform, false);
                new GameObject("Label").AddComponent<UILabel>().transform.SetParent(button.transform, false);
            }
            OpenIdentify(game);
            // Two at level 1: etids 11 and 12 are quality 1 with is_can 1, while 13 and 15 have
            // is_can 0.
            Assert.Equal("Selected[00ff00]Level 1[-]\n([ffff00]2 can be appraised[-])", Harness.Label(Identify + "Top/Number"));
            game.Click(Identify + "Top/Item");
            // Picking the first row puts etid 11 in and closes the list, so its attribute label
            // shows.
            game.Click(Identify + "StoneListPopup(Clone)/ScrollView/ListContent/StonePutOnRender0/Insert");
            Assert.Null(Harness.Find(Identify + "StoneListPopup(Clone)"));
            Assert.Equal("Attack+50 [00ff00](Max100)[-]", Harness.Label(Identify + "Top/Attribute/Label"));

            string[] shown = new string[3];
            for (int i = 0; i < 3; i++)
            {
                game.Click(Identify + "Top/AutoPut");
                shown[i] = Harness.Label(Identify + "Top/Attribute/Label");
            }
            // AutoPut goes 11, 12, 11: it wraps after the two appraisable level-1 stones, and 12's
            // empty wash_add leaves the label blank.
            Assert.Equal(new[] { "Attack+50 [00ff00](Max100)[-]", "", "Attack+50 [00ff00](Max100)[-]" }, shown);
            game.Click(Identify + "Top/Quality");
            game.Click(Identify + "StoneQuality2Popup(Clone)/Grid/Button2");
            Assert.Null(Harness.Find(Identify + "StoneQuality2Popup(Clone)"));
            Assert.Equal("Level 2", Harness.Label(Identify + "Top/Quality/Label"));
            // At level 2, etid 14 is the one stone counted: item 511 with is_can 1.
            Assert.Equal("Selected[00ff00]Level 2[-]\n([ffff00]1 can be appraised[-])", Harness.Label(Identify + "Top/Number"));
        }
    }

    // The perfect price is the one for the stone's next attribute.
    [Fact]
    public void AppraisingNeedsAStoneAndShowsItsNewAttributes()
    {
        using (Harness game = Open())
        {
            OpenIdentify(game);
            game.Click(Identify + "Top/Identify");
            Assert.True(Harness.Shows("Please put in one runestone first.!"));
            game.Click(Identify + "Top/AutoPut");
            Assert.Equal("100", Harness.Label(Identify + "Top/Perfect/Price"));
            game.Click(Identify + "Top/Perfect");
            Assert.True(Harness.Shows("Use Perfect Appraise can100%Appraise the next attribute"));
            game.Click("Alert(Clone)/Buttons/Yes");
            game.Click(Identify + "Top/Identify");
            Assert.True(game.Received("<- 40,2 {\"etid\":11,\"perfect\":1}"));
            // After the 40,2 reply, etid 11 has a second line from type 32 value 35, which reads
            // Damage+3.5%.
            Assert.True(game.RunUntil(() => Harness.Label(Identify + "Top/Attribute/Label") == "Attack+50 [00ff00](Max100)[-]\nDamage+3.5% [00ff00](Max10)[-]"));
        }
    }

    // AutoPut fills the slots from the free stones of the quality; fewer than three are refused.
    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    public void SmeltingTakesThreeStonesAndShowsTheReward(int free)
    {
        string[] stones = { "{\"etid\": 11, \"item_id\": 501, \"num\": 1, \"is_can\": 1, \"wash_add\": []}", "{\"etid\": 12, \"item_id\": 502, \"num\": 1, \"is_can\": 1, \"wash_add\": []}",
            "{\"etid\": 15, \"item_id\": 502, \"num\": 1, \"is_can\": 1, \"wash_add\": []}", "{\"etid\": 13, \"item_id\": 501, \"num\": 1, \"suit\": 1, \"wash_add\": []}" };
        // Skip(3 - free) drops the first 3 - free stones. With free 0, only etid 13 is left, with
        // no is_can and a suit of 1; with free 3, all four are kept.
        using (Harness game = Open("[" + string.Join(", ", stones.Skip(3 - free)) + "]"))
        {
            OpenIdentify(game);
            game.Click(Identify + "Bottom/AutoPut");
            game.Click(Identify + "Bottom/Smelt");
            game.Run(0.5f);
            // With no free stone, AutoPut reports nothing to smelt, and Smelt then asks for three.
            if (free == 0)
            {
                Assert.True(Harness.Shows("No Runestones can be smelt.!"));
            }
            if (free < 3)
            {
                Assert.True(Harness.Shows("Please fill in3 Runestones for smelting."));
                Assert.Equal(0, game.Count("<- 40,3"));
                return;
            }
            // The three free stones fill the slots as 15, 12, 11, the reverse of their order in
            // the list.
            Assert.True(game.Received("<- 40,3 {\"etid1\":15,\"etid2\":12,\"etid3\":11}"));
            Assert.True(game.RunUntil(() => Harness.Find("RewardPopup(Clone)/List/GoodsItemRenderer0") != null));
            // After the reward, the first slot is empty again and shows its Put in prompt.
            Assert.Equal("[ffff00]Put in[-]", Harness.Label(Identify + "Bottom/Item1/Label"));
        }
    }

    // The total follows the ticks (sell price times the stack); selling sends what is ticked.
    [Fact]
    public void TheStonesShowAndSellingSendsTheTickedOnesAtTheirTotal()
    {
        using (Harness game = Open())
        {
            Assert.True(game.RunUntil(() => Harness.Find("Stone/Package/Part5") != null));
            Transform package = Harness.Find("Stone/Package").transform;
            string[] icons = Enumerable.Range(0, package.childCount).Select(i => package.GetChild(i).GetComponent<UIStonePart>().icon.spriteName).ToArray();
            // Icons are fushi_ plus the item_id, in the order of the 40,1 list.
            Assert.Equal(new[] { "fushi_501", "fushi_502", "fushi_501", "fushi_511", "fushi_502" }, icons);
            game.Click("Stone/Menu/Sell");
            Assert.Null(Harness.Find("Stone/Menu"));
            Assert.True(game.RunUntil(() => Harness.Find(Seller + "ScrollView/Layout/StoneSellRender3") != null));
            game.Click(Seller + "Bottom/Sell");
            Assert.True(Harness.Shows("No Runestone for sale has been selected."));

            game.Click(Seller + "ScrollView/Layout/StoneSellRender0/CheckBox");
            game.Click(Seller + "ScrollView/Layout/StoneSellRender2/CheckBox");
            Assert.Equal("400", Harness.Label(Seller + "Bottom/Price/Label"));
            game.Click(Seller + "ScrollView/Layout/StoneSellRender2/CheckBox");
            game.Click(Seller + "ScrollView/Layout/StoneSellRender1/CheckBox");
            Assert.Equal("2", Harness.Label(Seller + "Bottom/Select/Label"));
            // Rows 0 and 1 are etids 11 and 12; 12 is a stack of two, so its price counts twice in
            // the total.
            Assert.Equal("340", Harness.Label(Seller + "Bottom/Price/Label"));

            game.Click(Seller + "Bottom/Sell");
            // Each ticked stone is sent as etid:count with a '|' after each, with counts taken
            // from the stacks.
            Assert.True(game.Received("<- 40,4 {\"stones\":\"11:1|12:2|\"}"));
            game.Sees("Sold successfully");
            Assert.Equal("0", Harness.Label(Seller + "Bottom/Price/Label"));
            // The 40,4 reply zeroes 11 and 12, so the list shrinks to fewer than three rows.
            Assert.Null(Harness.Find(Seller + "ScrollView/Layout/StoneSellRender2"));

            game.Click(Seller + "Menu/Back");
            Assert.NotNull(Harness.Find("Stone/Menu"));
            Assert.NotNull(Harness.Find("Stone/Package"));
        }
    }
}
