/*
 * Drives the team battle report screen through scripted server replies. Open queues the 20,2 reply
 * that Fight builds, starts report team-1 on BattleTeamModel, checks the request and waits for the
 * BattleTeam screen. Each test then waits for duel rows and the finish panel to appear, reads
 * labels and sprites by scene path, and clicks buttons. Extra entries passed to Open are served
 * next to the 20,2 reply, which is how the replay test supplies its 20,1 duel reply.
 */
using Xunit;

public class BattleTeamTests
{
    /// <summary>
    /// Tests append a row index to this prefix, so Report + "0" is the first duel row and Report +
    /// "1" the second.
    /// </summary>
    private const string Report = "BattleTeam/BattleTeamReport(Clone)/ScrollView/Layout/BattleTeamReportRender";
    private const string Finish = "BattleTeam/finish/";

    private static string User(string id, string name)
    {
        // Id and name are pasted in unescaped, so a name containing a quote would break the JSON.
        // Every participant gets heroid 1001.
        return "{\"userid\": \"" + id + "\", \"nickName\": \"" + name + "\", \"heroid\": 1001}";
    }

    // Two duels: Tester and Guan Ping against Cao Ren and Xu Huang, the first won by the attackers, the second
    // by the defenders; the player attacks unless DEFENDS; a dragon ball among the rewards when DRAGON.
    private static string Fight(int win, bool defends = false, bool dragon = true)
    {
        string tester = User("1001", "Tester"), ping = User("1003", "Guan Ping");
        string cao = User("2001", "Cao Ren"), xu = User("2002", "Xu Huang");
        // With defends set, ak and df swap the two pairs, which puts Tester and Guan Ping in
        // dfinfo. Each duel's userinfo still lists the attacking side first.
        string ak = defends ? cao + ", " + xu : tester + ", " + ping;
        string df = defends ? tester + ", " + ping : cao + ", " + xu;
        // Both channel lanes reuse this single-hero battle with an empty result list; no test here
        // reads the lanes.
        string lane = "{\"action\": 0, \"battleInfo\": {\"akArmy\": [{\"hero_id\": 1001, \"hp\": 900}], \"dfArmy\": [{\"hero_id\": 1002, \"hp\": 800}], \"result\": []}}";
        // actionResult result 1 marks the reply as successful. The lane's "result": [] does not
        // match the "result": 0 text that Open looks for, so Open waits for the screen with every
        // Fight reply.
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"win\": " + win + ", \"getexp\": 10, \"silver\": 300, \"hero_soul\": 0, "
            + "\"rewardinfo\": [{\"ctype\": \"item_consume\", \"bid\": 6, \"id\": 3001, \"num\": 2}"
            + (dragon ? ", {\"ctype\": \"resource\", \"bid\": 9, \"id\": 99913, \"num\": 1}" : "") + "], "
            + "\"teamInfo\": {\"akinfo\": [" + ak + "], \"dfinfo\": [" + df + "], \"channelOne\": [" + lane + ", " + lane + "], "
            + "\"battleRoundInfo\": [{\"userinfo\": [" + (defends ? cao + ", " + tester : tester + ", " + cao) + "], \"winSide\": 1, \"battleKey\": \"duel-1\"}, "
            + "{\"userinfo\": [" + (defends ? xu + ", " + ping : ping + ", " + xu) + "], \"winSide\": 2, \"battleKey\": \"duel-2\"}]}}";
    }

    private static Harness Open(string reply, params string[] entries)
    {
        string[] all = new string[entries.Length + 1];
        // The 20,2 reply takes slot 0, and the caller's entries follow in their given order.
        all[0] = "\"20,2\": " + reply;
        entries.CopyTo(all, 1);
        Harness game = Harness.Open(null, Harness.Player, all);
        // The report is started directly on the model rather than by a click, and the request must
        // carry the same battle key.
        ModelManager.GetModel<BattleTeamModel>().StartReportBattle("team-1");
        Assert.True(game.Received("<- 20,2 {\"battle_key\":\"team-1\"}"));
        // A reply containing result 0 is treated as a failed request, so no screen is expected for
        // it.
        if (!reply.Contains("\"result\": 0"))
        {
            Assert.True(Shown(game, "BattleTeam"));
        }
        return game;
    }

    private static bool Shown(Harness game, string path)
    {
        // RunUntil reports whether the path appeared. The extra 0.1 seconds run before the caller
        // reads labels under that path.
        bool shown = game.RunUntil(() => Harness.Find(path) != null);
        game.Run(0.1f);
        return shown;
    }

    [Fact]
    public void ATeamBattlePlaysItsDuelsInOrderThenShowsTheRewardsAndTheDragonBall()
    {
        using (Harness game = Open(Fight(1)))
        {
            // Rows appear one at a time: after the first duel only row 0 exists, and the finish
            // panel is not shown yet.
            Assert.True(Shown(game, Report + "0"));
            Assert.Null(Harness.Find(Report + "1"));
            Assert.Null(Harness.Find("BattleTeam/finish"));
            Assert.Equal("Tester", Harness.Label(Report + "0/Attacker/Name"));
            // The player attacks and duel 1 has winSide 1, so row 0 shows win; duel 2 has winSide
            // 2, so row 1 later shows lose.
            Assert.Equal("win", Harness.Find(Report + "0/Result").GetComponent<UISprite>().spriteName);

            Assert.True(Shown(game, "BattleTeam/finish"));
            Assert.Equal("Guan Ping", Harness.Label(Report + "1/Attacker/Name"));
            Assert.Equal("lose", Harness.Find(Report + "1/Result").GetComponent<UISprite>().spriteName);
            // The finish panel lists the item reward but not the dragon ball, which appears only
            // after Confirm closes the screen.
            Assert.True(Harness.Shows("Silver Pouch"));
            Assert.False(Harness.Shows("One-star Dragon Ball"));
            Assert.Equal("After the battle you received the following trophies.：", Harness.Label(Finish + "Label"));

            game.Click(Finish + "Confirm");
            Assert.Null(Harness.Find("BattleTeam"));
            Assert.True(Harness.Shows("One-star Dragon Ball\nX1"));
        }
    }

    [Fact]
    public void TheFinishPanelTellsDefeatForTheDefendersWhenTheAttackersWin()
    {
        // With defends true the player holds the defending side, and win 1 is an attackers'
        // victory, so the panel shows the defeat text. Because dragon is false, no dragon ball
        // appears after Confirm.
        using (Harness game = Open(Fight(1, true, false)))
        {
            Assert.True(Shown(game, "BattleTeam/finish"));
            Assert.Equal("Failed the loot... You have some accidental trophies.。", Harness.Label(Finish + "Label"));
            game.Click(Finish + "Confirm");
            Assert.Null(Harness.Find("BattleTeam"));
            Assert.False(Harness.Shows("One-star Dragon Ball\nX1"));
        }
    }

    [Fact]
    public void TheDuelListOfTheFinishPanelReplaysADuel()
    {
        // Bare 20,1 reply that is enough to replay a single duel, with empty hero and enemy lists.
        string duel = "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"win\": 1, \"heroes\": [], \"enemies\": []}";
        using (Harness game = Open(Fight(1), "\"20,1\": " + duel))
        {
            Assert.True(Shown(game, "BattleTeam/finish"));
            // Closing the report removes its rows. The finish panel's Report button brings them
            // back, and Check on row 1 requests the second duel by its battleKey, duel-2.
            game.Click("BattleTeam/BattleTeamReport(Clone)/Close");
            Assert.Null(Harness.Find(Report + "0"));
            game.Click(Finish + "Report");
            game.Click(Report + "1/Check");
            Assert.True(game.Received("<- 20,1 {\"battle_key\":\"duel-2\"}"));
        }
    }
}
