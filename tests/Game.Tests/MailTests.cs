using System;
using System.Collections.Generic;
using Xunit;

public class MailTests
{
    private const string Row = "Mail/ListContent/MailItemRenderer";

    private static string Mail(int id, int status, int ctype, int days, string extra = "")
    {
        long mtime = DateTimeOffset.Now.AddDays(-days).ToUnixTimeSeconds();
        return "{\"id\": " + id + ", \"status\": " + status + ", \"ctype\": " + ctype + ", \"mtime\": " + mtime
            + ", \"mtitle\": \"Title " + id + "\", \"text\": \"Text " + id + "\"" + extra + "}";
    }

    private static string Page(params string[] mails)
    {
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"mailInfoVO\": [" + string.Join(", ", mails) + "]}";
    }

    // A friend request, a faction invitation, a refused friend request, an arena and a treasure hunt fight.
    private static readonly string Mails = "\"10,1\": " + Page(Mail(1, MailValue.FRIEND, MailValue.NOREPLY, 0),
        Mail(2, MailValue.FAMILY, MailValue.NOREPLY, 3), Mail(3, MailValue.FRIEND, MailValue.REFUSED, 1, ", \"src_name\": \"Guan Yu\""),
        Mail(4, MailValue.FIGHT, MailValue.GO_TO_ARENA, 1, ", \"battle_key\": \"arena-4\""),
        Mail(5, MailValue.FIGHT, MailValue.GO_TO_INDIBA, 1, ", \"battle_key\": \"hunt-5\""));

    private static Harness Open(params string[] entries)
    {
        Harness game = Harness.Open("Mail", Harness.Player, entries);
        Assert.True(game.Received("<- 10,1 {\"page\":1}"));
        return game;
    }

    // The day label counts calendar days back from today.
    [Fact]
    public void TheMailScreenListsTheMailsByDayAndMarksThemOpened()
    {
        using (Harness game = Open(Mails, "\"10,2\": {\"result\": 1, \"msg\": \"\"}"))
        {
            Assert.True(game.Received("<- 10,2 {}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "0/MailType/DayLabel") == "[00FF00]Today[-]"));
            Assert.Equal("[00FF00]3 days ago[-]", Harness.Label(Row + "1/MailType/DayLabel"));
            Assert.Equal("Title 2", Harness.Label(Row + "1/MailType/DesLabel"));
            Assert.Equal("Text 2", Harness.Label(Row + "1/MailType/InfoLabel"));
            Assert.Equal("Reply", Harness.Label(Row + "2/MailType/CenterBtn/Label"));
        }
    }

    [Fact]
    public void TheMoreRowAsksForTheNextPageAndAnEmptyPageEndsTheList()
    {
        List<string> mails = new List<string>();
        for (int i = 1; i <= 10; i++)
        {
            mails.Add(Mail(i, 1000, 0, 1));
        }
        using (Harness game = Open("\"10,1\": [" + Page(mails.ToArray()) + ", " + Page() + "]"))
        {
            Assert.True(game.RunUntil(() => Harness.Find(Row + "10/MoreType") != null));
            game.Click(Row + "10/Background");
            Assert.True(game.Received("<- 10,1 {\"page\":2}"));
            game.Sees("No more mails");
            Assert.NotNull(Harness.Find(Row + "10/MoreType"));
        }
    }

    [Fact]
    public void AnsweringAFriendRequestSendsTheAnswerAndMarksTheMail()
    {
        using (Harness game = Open(Mails, "\"10,5\": {\"result\": 1, \"msg\": \"\"}"))
        {
            Assert.True(game.RunUntil(() => Harness.Find(Row + "0") != null));
            game.Click(Row + "0/MailType/TopBtn");
            Assert.True(game.Received("<- 10,5 {\"id\":1,\"ctype\":" + MailValue.HAVE_FRIEND + "}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "0/MailType/CenterBtn/Label") == "Agreed"));
            Assert.Null(Harness.Find(Row + "0/MailType/TopBtn"));
        }
    }

    [Fact]
    public void AcceptingAFactionInvitationSendsItAndShowsTheAnswer()
    {
        using (Harness game = Open(Mails, "\"9,25\": {\"result\": 1, \"msg\": \"You joined the faction\"}"))
        {
            Assert.True(game.RunUntil(() => Harness.Find(Row + "1") != null));
            game.Click(Row + "1/MailType/TopBtn");
            Assert.True(game.Received("<- 9,25 {\"tid\":2,\"agree\":" + MailValue.AGREE_FAMILY + "}"));
            game.Sees("You joined the faction");
            Assert.Equal("Agreed", Harness.Label(Row + "1/MailType/CenterBtn/Label"));
        }
    }

    [Fact]
    public void AReplyNeedsTextAndGoesToTheSender()
    {
        using (Harness game = Open(Mails, "\"10,3\": {\"result\": 1, \"msg\": \"Your message was sent.\"}"))
        {
            Assert.True(game.RunUntil(() => Harness.Find(Row + "2") != null));
            game.Click(Row + "2/MailType/CenterBtn");
            game.Click("Mail/replyWin/SendBtn");
            Assert.True(Harness.Shows("Please enter the content your reply.！！"));
            Assert.NotNull(Harness.Find("Mail/replyWin"));
            game.Type("Mail/replyWin/Input", "Thanks anyway");
            game.Click("Mail/replyWin/SendBtn");
            Assert.True(game.Received("<- 10,3 {\"name\":\"Guan Yu\",\"title\":\"Friend Message\",\"content\":\"Thanks anyway\"}"));
            game.Sees("Your message was sent.");
            Assert.Null(Harness.Find("Mail/replyWin"));
            Assert.Single(game.Server.Requests.FindAll(r => r.StartsWith("<- 10,3")));
        }
    }

    [Fact]
    public void TheReportButtonReplaysTheBattleAndClosingReturnsToTheMail()
    {
        string fight = "\"20,1\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"win\": 0, \"heroes\": [{\"hero_id\": 1001, \"pos\": 2}], \"enemies\": [[{\"hero_id\": 1002, \"pos\": 3}]]}";
        using (Harness game = Open(Mails, fight))
        {
            Assert.True(game.RunUntil(() => Harness.Find(Row + "3") != null));
            Assert.Equal("[See Battle Report]", Harness.Label(Row + "3/MailType/LookBtn"));
            game.Click(Row + "3/MailType/LookBtn");
            Assert.True(game.Received("<- 20,1 {\"battle_key\":\"arena-4\"}"));
            game.Sees("Failed the loot... You have some accidental trophies.。");
            Assert.NotNull(Harness.Find("Battle/Battleground/Owner/Card2"));
            Assert.NotNull(Harness.Find("Battle/Battleground/Enemy/Card3"));
            Assert.Null(Harness.Find("Mail"));
            game.Click("Battle/BattleTeamNormalFinish(Clone)/Confirm");
            Assert.True(game.RunUntil(() => Harness.Find("Battle") == null));
            Assert.NotNull(Harness.Find(Row + "3"));
        }
    }

    [Fact]
    public void AFightMailOpensWhereTheFightWas()
    {
        using (Harness game = Open(Mails))
        {
            Assert.True(game.RunUntil(() => Harness.Label(Row + "4/MailType/CenterBtn/Label") == "Treasure Hunt"));
            game.Click(Row + "4/MailType/CenterBtn");
            Assert.Equal("Indiana", ModuleManager.Current.name);
        }
    }
}
