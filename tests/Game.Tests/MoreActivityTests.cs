using Xunit;

public class MoreActivityTests
{
    private const string List = "MoreActivity/Top/ScrollView/ListContent/MoreActivityBtnItemRenderer";

    [Fact]
    public void TheHubListsOnlyActiveEventsAndOpensThemInside()
    {
        // The entry with "active": 0 gets no row, so only two rows exist. Row 1, the ctype 7
        // entry, takes the 7_Icon sprite. Only row 0 shows a red dot.
        string active = "\"24,12\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"active\": [{\"id\": 2, \"active\": 0, \"ctype\": 0}, "
            + "{\"id\": 1, \"active\": 1, \"ctype\": 0}, {\"id\": 31, \"active\": 2, \"ctype\": 7}]}";
        string chests = "\"22,8\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"list\": [], \"dis\": \"\", \"time_str\": \"\"}";
        using (Harness game = Harness.Open("MoreActivity", "{\"user\": {\"id\": 1001, \"level\": 12}}", active, chests))
        {
            // Row 1 only appears once the replies are handled, so the asserts below wait for it.
            Assert.True(game.RunUntil(() => Harness.Find(List + "1") != null));
            Assert.Null(Harness.Find(List + "2"));
            Assert.Equal("Eat_fruit_Icon", Harness.Find(List + "0/ActivityIcon").GetComponent<UISprite>().spriteName);
            Assert.Equal("7_Icon", Harness.Find(List + "1/ActivityIcon").GetComponent<UISprite>().spriteName);
            Assert.NotNull(Harness.Find(List + "0/RedDot"));
            Assert.Null(Harness.Find(List + "1/RedDot"));
            Assert.NotNull(Harness.Find("MoreActivity/EatFruit"));

            // Opening an event swaps the BoxActivity view in for EatFruit inside the hub, after
            // the 22,8 request whose empty chest list is enough to open it.
            game.Click(List + "1");
            Assert.True(game.Received("<- 22,8 {}"));
            Assert.True(game.RunUntil(() => Harness.Find("MoreActivity/BoxActivity") != null && Harness.Find("MoreActivity/EatFruit") == null));
        }
    }
}
