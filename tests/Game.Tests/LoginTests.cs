using Xunit;

public class LoginTests
{
    private const string Window = "Login/AccountWindow(Clone)/NormalGame/Login/";
    private static readonly string Replies = Harness.CityReplies("{\"user\": {\"id\": 1001}}");

    [Fact]
    public void StartShowsVersionAndListedServerAndPickingOneChangesTheLabel()
    {
        using (Harness game = new Harness(Replies))
        {
            Assert.Equal("1.0.0", Harness.Label("Login/Bottom/Version"));
            Assert.Equal("S1 Dawn", Harness.Label("Login/Bottom/ChannelButton/Label"));
            Assert.Equal("flag_1", Harness.Find("Login/Bottom/ChannelButton/Sprite").GetComponent<UISprite>().spriteName);
            game.Click("Login/Bottom/ChannelButton");
            game.Click("Login/ChannelWindow(Clone)/ScrollView/Layout/ChannelItemRenderer2");
            Assert.Equal("S3 Ember", Harness.Label("Login/Bottom/ChannelButton/Label"));
        }
    }

    [Fact]
    public void AccountWindowRefusesEmptyFieldsThenSignsIn()
    {
        using (Harness game = new Harness(Replies))
        {
            game.SignIn("alice", "");
            Assert.True(Harness.Shows("Account or password cannot be empty.!!"));
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 1,1"));

            game.Type(Window + "Form/Password/Input", "secret");
            game.Click(Window + "Login");
            Assert.True(game.Received("<- 1,1 {\"username\":\"alice\",\"password\":\"secret\"}"));
            Assert.True(game.RunUntil(() => UnityEngine.GameObject.Find("GameManager").transform.Find("UIRoot/Login/Bottom/AccountButton/Label").GetComponent<UILabel>().text == "alice"));
        }
    }

    [Theory]
    [InlineData(0, "Load")]
    [InlineData(1, "Login/Create")]
    public void EnterShowsLoadOrCreateForANewAccount(int isNew, string module)
    {
        using (Harness game = new Harness(Replies.Replace("\"is_new\": 0", "\"is_new\": " + isNew)))
        {
            game.SignIn();
            game.Click("Login/Bottom/EnterButton");
            Assert.True(game.Received("<- 1,3"));
            Assert.True(game.RunUntil(() => Harness.Find(module) != null));
        }
    }
}
