using Xunit;

public class FrameworkTests
{
    private const string Replies = "{\"1,1\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}}}";
    private const string Rows = "Login/ChannelWindow(Clone)/ScrollView/Layout/";

    [Fact]
    public void ListRowsFollowTheirCollection()
    {
        using (Harness game = new Harness(Replies))
        {
            game.Click("Login/Bottom/ChannelButton");
            ListCollection servers = ModelManager.GetModel<LoginModel>().ChannelCollection;
            ChannelValue added = new ChannelValue();
            added.name = "S4 Frost";
            added.flag = 4;

            servers.Add(added);
            game.Run(0.1f);
            Assert.Equal("S4 Frost", Harness.Label(Rows + "ChannelItemRenderer3/Label"));

            added.name = "S4 Thaw";
            servers.UpdateItem(added);
            game.Run(0.1f);
            Assert.Equal("S4 Thaw", Harness.Label(Rows + "ChannelItemRenderer3/Label"));

            servers.RemoveAt(0);
            game.Run(0.1f);
            Assert.Equal("S2 Tide", Harness.Label(Rows + "ChannelItemRenderer0/Label"));
            Assert.Null(Harness.Find(Rows + "ChannelItemRenderer3"));

            servers.Clear();
            game.Run(0.1f);
            Assert.Null(Harness.Find(Rows + "ChannelItemRenderer0"));
        }
    }

    [Fact]
    public void FailedActionResultShowsItsMessage()
    {
        using (Harness game = new Harness(Replies))
        {
            ASObject reply = new ASObject();
            reply["actionResult"] = new ASObject { { "result", 0 }, { "msg", "Not enough gold" } };
            Assert.False(ActionResult.Check(reply, true));
            Assert.False(ActionResult.Check(reply, ActionResult.Type.LABEL));
            game.Run(0.1f);
            Assert.True(Harness.Find("Alert(Clone)/Message") != null && Harness.Label("Alert(Clone)/Message") == "Not enough gold");
            Assert.True(Harness.Shows("Not enough gold"));

            reply["actionResult"] = new ASObject { { "result", 1 }, { "msg", "Done" } };
            Assert.True(ActionResult.Check(reply, true));
            game.Run(2.5f);
            Assert.False(Harness.Shows("Done"));
        }
    }

    [Fact]
    public void ObserverAddedOnceRunsOnce()
    {
        LoginModel model = new LoginModel();
        int once = 0;
        int always = 0;
        model.AddOnceObserver("ContinueGame", data => once++);
        model.AddObserver("ContinueGame", data => always++);
        model.NotifyAnObserver("ContinueGame");
        model.NotifyAnObserver("ContinueGame");
        Assert.Equal(1, once);
        Assert.Equal(2, always);
    }
}
