using Xunit;

public class LoginTests
{
    private const string Notices = "\"/api/loginmsg/getFrontMessage.php\": \"0*0**0*1.0.0******1*0**1\", \"/api/loginmsg/getLoginMessage.php\": \"0*0**0*1.0.0******1*0**1\"";
    private const string LoginOk = "\"1,1\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}}";
    private const string Window = "Login/AccountWindow(Clone)/NormalGame/Login/";

    private static string Replies(params string[] entries)
    {
        return "{" + Notices + ", " + string.Join(", ", entries) + "}";
    }

    [Fact]
    public void StartShowsVersionAndListedServerAndPickingOneChangesTheLabel()
    {
        using (Harness game = new Harness(Replies(LoginOk)))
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
        using (Harness game = new Harness(Replies(LoginOk)))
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
    [InlineData(1, "Create")]
    public void EnterShowsLoadOrCreateForANewAccount(int isNew, string module)
    {
        string enter = "\"1,3\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"is_new\": " + isNew + ", \"xmlpath\": \"http://127.0.0.1:47311/Xml\", \"xmlversion\": 1}";
        using (Harness game = new Harness(Replies(LoginOk, enter)))
        {
            game.SignIn();
            game.Click("Login/Bottom/EnterButton");
            Assert.True(game.Received("<- 1,3"));
            Assert.True(game.RunUntil(() => Harness.Find(module) != null));
        }
    }
}
