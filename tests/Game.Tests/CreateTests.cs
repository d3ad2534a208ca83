using Xunit;

public class CreateTests
{
    private static string Replies(string create)
    {
        return Harness.CityReplies("{\"user\": {\"id\": 1001, \"nickname\": \"Mylo\", \"level\": 1}}", "\"1,4\": " + create)
            .Replace("\"is_new\": 0", "\"is_new\": 1");
    }

    private static void EnterNewAccount(Harness game)
    {
        game.SignInAndEnter();
        Assert.True(game.RunUntil(() => Harness.Find("Login/Create/Name/Input") != null));
    }

    [Fact]
    public void NewAccountGetsAGeneratedNameAndEntersTheCityWithTheTypedOne()
    {
        using (Harness game = new Harness(Replies("{\"actionResult\": {\"result\": 1, \"msg\": \"\"}}")))
        {
            EnterNewAccount(game);
            Assert.False(string.IsNullOrEmpty(Harness.Find("Login/Create/Name/Input").GetComponent<UIInput>().value));
            game.Click("Login/Create/Gender/Female");
            game.Click("Login/Create/Name/RandomButton");
            Assert.False(string.IsNullOrEmpty(Harness.Find("Login/Create/Name/Input").GetComponent<UIInput>().value));

            game.Type("Login/Create/Name/Input", "Mylo");
            game.Click("Login/Create/ConfirmButton");
            Assert.True(game.Received("<- 1,4 {\"name\":\"Mylo\"}"));
            Assert.True(game.RunUntil(() => ModuleManager.City != null));
        }
    }
}
