/*
 * Drives the faction screen end to end through Harness. Each test builds a player record and a
 * table of canned replies, opens the "ArmyGroup" module and clicks through its windows. It then
 * asserts the requests sent, written as "<- module,cmd json", and the labels the replies fill in.
 * Open layers a test's own entries over the Faction table and gives every other command from 3 to
 * 30 an empty list reply. A key holding a JSON array gives successive requests different replies,
 * and a key ending in " push" holds pushes the tests use to change the player's faction. OpenStage
 * is the shared path into a dungeon team room.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ArmyGroupTests
{
    /// <summary>
    /// Scene paths for Harness.Find, Label and Click. The prefixes ending in a slash get child
    /// names appended, while Row and Members get a row index, so Row + "0" is the first faction
    /// row.
    /// </summary>
    private const string Main = "ArmyGroup/armyGroupMainWin/";
    private const string List = "ArmyGroup/armyGroupListWin/";
    private const string Row = List + "ListContent/ArmyGroupItemRenderer";
    private const string Members = "ArmyGroup/armyMemberWin/ScrollView/ListContent/FamilyMemberItemRenderer";
    private const string Copy = "ArmyGroup/armyCopyWin/";
    private const string Room = "ArmyGroup/armyCopyWin/ArmyCopyRankWin/";

    /// <summary>
    /// Wraps optional extra JSON fields after a successful actionResult (result 1, empty msg). With
    /// no fields it yields just that result, which the tests use as a bare acceptance.
    /// </summary>
    private static string Reply(string fields = null)
    {
        return "{\"actionResult\": {\"result\": 1, \"msg\": \"\"}" + (fields == null ? "" : ", " + fields) + "}";
    }

    /// <summary>
    /// Builds a team-room reply: big is the JSON of the open teams listed in the room and small
    /// that of the player's own team members. Either may be empty.
    /// </summary>
    private static string Teams(string big, string small)
    {
        return Reply("\"CopyBigTeamList\": [" + big + "], \"CopySmallTeamList\": [" + small + "]");
    }

    /// <summary>
    /// One joinable team, led by Liu Bei, at 1 of 3 members.
    /// </summary>
    private const string OpenTeam = "{\"team_id\": \"t1\", \"nickname\": \"Liu Bei\", \"cur_num\": 1, \"max_num\": 3}";
    /// <summary>
    /// The tester alone with pri 1, which the tests read as team leader: the leave button reads
    /// Dismiss Team and the row gets a FightBtn.
    /// </summary>
    private const string MyTeam = "{\"userid\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"pri\": 1}";
    /// <summary>
    /// The tester second with pri 0: the leave button reads Leave the Team and the tester's row has
    /// no FightBtn.
    /// </summary>
    private const string JoinedTeam = "{\"userid\": 2001, \"nickname\": \"Liu Bei\", \"level\": 30, \"pri\": 1}, {\"userid\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"pri\": 0}";

    // The faction's replies; an entry given to Open replaces the one of its key.
    private static readonly Dictionary<string, string> Faction = new Dictionary<string, string>
    {
        { "9,1", Reply("\"ctime\": 0, \"listVO\": [{\"id\": 1, \"name\": \"Peach Garden\", \"level\": 3, \"num\": 12, \"max_num\": 30, \"leader\": \"Liu Bei\"}], \"spend_list\": [{\"ctype\": \"resource\", \"id\": 99902, \"num\": 100}]") },
        { "9,2", Reply("\"listVO\": [{\"id\": 2, \"name\": \"Wei Court\", \"level\": 5, \"num\": 25, \"max_num\": 40, \"leader\": \"Cao Cao\"}]") },
        { "9,5", Reply("\"familyInfo\": {\"id\": 1, \"name\": \"Peach Garden\", \"level\": 3, \"desc\": \"Brothers in arms.\", \"inner_desc\": \"Dungeon at 18:00\", \"allscore\": 1200}, "
            + "\"build\": [{\"id\": 200001, \"lv\": \"3\", \"cur\": 1200, \"max\": 2000}, {\"id\": 200003, \"lv\": \"2\", \"cur\": 800, \"max\": 1500}], "
            + "\"members\": [{\"user_id\": 1001, \"nickname\": \"Tester\", \"level\": 12}, {\"user_id\": 2001, \"nickname\": \"Liu Bei\", \"level\": 30, \"family_place\": 1}, "
            + "{\"user_id\": 2002, \"nickname\": \"Guan Yu\", \"level\": 28, \"family_place\": 2}, {\"user_id\": 2003, \"nickname\": \"Zhang Fei\", \"level\": 27}]") },
        { "9,6", Reply("\"list\": [{\"user_id\": 3001, \"nickname\": \"Ma Chao\", \"level\": 15}]") },
        { "9,13", Reply("\"list\": [{\"content\": \"Liu Bei founded the faction.\", \"time_str\": \"2026-12-01\"}]") },
        { "9,16", Reply("\"curproc\": 2, \"max_fight\": 3, \"suproc\": 1, \"max_sup\": 2, \"list\": [{\"fuid\": 1, \"num\": 1, \"status\": 1}]") },
        { "9,21", Teams(OpenTeam, "") },
        { "9,22", Teams("", MyTeam) },
        { "9,23", Teams("", JoinedTeam) },
        { "9,24", Teams(OpenTeam, "") },
        { "9,27", Reply("\"win\": 1, \"getexp\": 100, \"silver\": 500, \"hero_soul\": 20, \"rewardinfo\": [{\"ctype\": \"item_consume\", \"bid\": 6, \"id\": 12093, \"num\": 1}], \"teamInfo\": {\"battleRoundInfo\": ["
            + "{\"userinfo\": [{\"userid\": \"1001\", \"nickName\": \"Tester\"}, {\"userid\": \"0\", \"nickName\": \"Zhang Jiao\"}], \"winSide\": 1}, "
            + "{\"userinfo\": [{\"userid\": \"2001\", \"nickName\": \"Liu Bei\"}, {\"userid\": \"0\", \"nickName\": \"Zhang Bao\"}], \"winSide\": 2}]}") },
    };

    // Enters as a player of faction FAMILY (0: none) with rank PLACE and shows the faction screen.
    private static Harness Open(int family, int place, params string[] entries)
    {
        // Test entries go first and take priority over the Faction table.
        List<string> all = new List<string>(entries);
        foreach (KeyValuePair<string, string> pair in Faction)
        {
            // The closing quote in this prefix matters: without it, an entry for 9,13 or 9,16
            // would also suppress the 9,1 faction list.
            if (!entries.Any(e => e.StartsWith("\"" + pair.Key + "\"")))
            {
                all.Add("\"" + pair.Key + "\": " + pair.Value);
            }
        }
        // A "9,3 push" entry starts with "\"9,3 " rather than "\"9,3\"", so it does not block this
        // default, and the request still gets a reply beside its push.
        for (int cmd = 3; cmd <= 30; cmd++)
        {
            if (!Faction.ContainsKey("9," + cmd) && !entries.Any(e => e.StartsWith("\"9," + cmd + "\"")))
            {
                all.Add("\"9," + cmd + "\": " + Reply("\"list\": []"));
            }
        }
        // family 0 means no faction, so the screen starts on the faction list instead of the
        // faction's main window.
        string player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12, \"family_id\": " + family + ", \"family_place\": " + place + "}}";
        Harness game = Harness.Open("ArmyGroup", player, all.ToArray());
        // Opening is done when the screen has settled. With no faction, the first list row exists;
        // otherwise the faction's Name label exists, or the dungeon level label is filled when the
        // screen jumps straight into the dungeon. A false RunUntil fails the test here rather than
        // in a later step.
        Assert.True(game.RunUntil(() => Harness.Find(family == 0 ? Row + "0" : Main + "Name") != null || !string.IsNullOrEmpty(Harness.Label(Copy + "LvLabel"))));
        return game;
    }

    /// <summary>
    /// Sets the player's family_id with rank 0: the tests send Push(1) to join a faction and
    /// Push(0) to lose one.
    /// </summary>
    private static string Push(int family)
    {
        return "[{\"module\": 2, \"cmd\": 2, \"data\": {\"user\": {\"family_id\": " + family + ", \"family_place\": 0}}}]";
    }

    // The buttons of an open popup, in order.
    private static string Buttons(string popup)
    {
        // If the popup is not open, Find's null makes this throw. Child order is kept so a whole
        // menu compares as one string such as "XuanYan,ShenHe,Cangku".
        UnityEngine.Transform grid = Harness.Find(popup + "/Grid").transform;
        return string.Join(",", Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
    }

    private static void OpenStage(Harness game)
    {
        // Building 200003 is the dungeon. Its build entry in the 9,5 reply (lv 2, cur 800, max
        // 1500) feeds the dungeon header the tests check.
        game.Click(Main + "Build/200003");
        Assert.True(game.RunUntil(() => Harness.Find(Copy + "ScrollView/ListContent/ArmyCopyItemRenderer0") != null));
        game.Click(Copy + "ScrollView/ListContent/ArmyCopyItemRenderer0");
        // The first stage asks for its team room with its fuid, 1 in the 9,16 list.
        Assert.True(game.Received("<- 9,21 {\"fuid\":1}"));
        // A quarter second lets the 9,21 reply fill the room before the caller reads it.
        game.Run(0.25f);
    }

    [Fact]
    public void APlayerInNoFactionSeesTheFactionsTheCooldownAndMore()
    {
        // The 9,1 entry is an array of two replies: page 1 gets Peach Garden with ctime raised to
        // 100, and page 2 gets Wei Court.
        using (Harness game = Open(0, 0, "\"9,1\": [" + Faction["9,1"].Replace("\"ctime\": 0", "\"ctime\": 100") + ", " + Faction["9,2"] + "]"))
        {
            Assert.True(game.Received("<- 9,1 {\"page\":1}"));
            // Num shows num/max_num of the row, 12 of 30.
            Assert.Equal("12/30", Harness.Label(Row + "0/Info/Num"));
            // ctime counts seconds: 100 s is 1 min 40 s, so 00:01:40.
            Assert.Equal("Cooldown:\n00:01:40", Harness.Label(List + "TimeLabel"));
            // After a single page-1 faction, row 1 is the More row, and clicking it asks for page
            // 2.
            game.Click(Row + "1/More");
            Assert.True(game.Received("<- 9,1 {\"page\":2}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "1/Info/Name") == "Wei Court"));
            // The page-2 faction is appended rather than replacing page 1, and the More row moves
            // down to row 2.
            Assert.Equal("Peach Garden", Harness.Label(Row + "0/Info/Name"));
            Assert.NotNull(Harness.Find(Row + "2/More"));
        }
    }

    [Fact]
    public void AnAcceptedApplicationOpensTheFaction()
    {
        // The push that comes with the 9,3 application sets family_id 1. The screen then asks for
        // the faction's details with 9,5 and drops the list window.
        using (Harness game = Open(0, 0, "\"9,3 push\": " + Push(1)))
        {
            game.Click(Row + "0/Info/ApplyBtn");
            Assert.True(game.Received("<- 9,5 {}"));
            Assert.True(game.RunUntil(() => Harness.Label(Main + "Name") == "Peach Garden"));
            Assert.Null(Harness.Find(List));
        }
    }

    [Fact]
    public void SearchingAsksForANameThenListsTheResultToApplyAndCancel()
    {
        string apply = Row + "0/Info/ApplyBtn";
        using (Harness game = Open(0, 0))
        {
            game.Click(List + "searchBtn");
            // An empty search only prompts, and no 9,2 request is sent.
            Assert.True(Harness.Shows("Please enter the name you want to search."));
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 9,2"));
            game.Type(List + "input", "Wei");
            game.Click(List + "searchBtn");
            // The typed text goes as the name field, and the reply's Wei Court replaces row 0.
            Assert.True(game.Received("<- 9,2 {\"name\":\"Wei\"}"));
            Assert.True(game.RunUntil(() => Harness.Label(Row + "0/Info/Name") == "Wei Court"));
            game.Click(apply);
            // Applying sends that row's faction id, 2, and flips the button to Cancel. A second
            // click withdraws with 9,4 and flips it back.
            Assert.True(game.Received("<- 9,3 {\"family_id\":2}"));
            Assert.True(game.RunUntil(() => Harness.Label(apply + "/Label") == "Cancel"));
            game.Click(apply);
            Assert.True(game.Received("<- 9,4 {\"family_id\":2}"));
            Assert.True(game.RunUntil(() => Harness.Label(apply + "/Label") == "Apply"));
        }
    }

    [Fact]
    public void CreatingShowsTheCostThenTheRefusalOrTheNewFaction()
    {
        // The first 9,28 reply refuses with result 0 and msg "Name it"; the second accepts.
        using (Harness game = Open(0, 0, "\"9,28\": [{\"actionResult\": {\"result\": 0, \"msg\": \"Name it\"}}, " + Reply() + "]"))
        {
            string win = List + "creatFamilyWin/";
            game.Click(List + "createFamilyBtn");
            // The cost is the spend_list num of the 9,1 reply, 100.
            Assert.Equal("100", Harness.Label(win + "Cost/GoodsItemRenderer0/num"));
            game.Click(win + "CreateBtn");
            game.Sees("Name it");
            game.Type(win + "Input", "Oath");
            game.Click(win + "CreateBtn");
            Assert.True(game.Received("<- 9,28 {\"name\":\"Oath\"}"));
            // An accepted creation ends on the faction screen, filled from the 9,5 reply.
            Assert.True(game.RunUntil(() => Harness.Label(Main + "Name") == "Peach Garden"));
        }
    }

    [Fact]
    public void TheFactionListFromTheFactionHasNoCreateButtonAndReturnsToTheFaction()
    {
        // family 1, place 0: a plain member inside a faction.
        using (Harness game = Open(1, 0))
        {
            game.Click(Main + "Open_family_list");
            Assert.True(game.RunUntil(() => Harness.Find(List + "ListContent/ArmyGroupListItemRenderer0") != null));
            // Opened from inside a faction, the list has no create button and uses
            // ArmyGroupListItemRenderer rows instead of ArmyGroupItemRenderer.
            Assert.Null(Harness.Find(List + "createFamilyBtn"));
            // The 9,5 count taken before returning lets the test see that returning asks for the
            // faction's details again.
            int opened = game.Count("<- 9,5");
            game.Click(List + "returnBtn");
            Assert.True(game.RunUntil(() => game.Count("<- 9,5") > opened));
            Assert.True(game.RunUntil(() => Harness.Find(Main + "Name") != null));
        }
    }

    [Fact]
    public void AnEditedDeclarationShowsAndARefusedNoticeIsTold()
    {
        // 9,12 is refused so the notice edit can be checked as not applied.
        using (Harness game = Open(1, 1, "\"9,12\": {\"actionResult\": {\"result\": 0, \"msg\": \"Not now\"}}"))
        {
            game.Click(Main + "Manage");
            game.Click("ManagementPopup(Clone)/Grid/XuanYan");
            // The popup starts from the desc of the 9,5 reply.
            Assert.Equal("Brothers in arms.", Harness.Find("ModifyManifestoPopup(Clone)/Input").GetComponent<UIInput>().value);
            game.Type("ModifyManifestoPopup(Clone)/Input", "One oath");
            game.Click("ModifyManifestoPopup(Clone)/OkBtn");
            Assert.True(game.Received("<- 9,11 {\"desc\":\"One oath\"}"));
            // The accepted 9,11 shows the typed text in Desc.
            Assert.True(game.RunUntil(() => Harness.Label(Main + "Desc") == "One oath"));
            game.Click(Main + "Notice");
            game.Type("ModifyManifestoPopup(Clone)/Input", "Gather at noon");
            game.Click("ModifyManifestoPopup(Clone)/OkBtn");
            Assert.True(game.Received("<- 9,12 {\"inner_desc\":\"Gather at noon\"}"));
            game.Sees("Not now");
            // After the refused 9,12, the notice keeps the inner_desc from 9,5.
            Assert.Equal("Dungeon at 18:00", Harness.Label(Main + "Notice/Label"));
        }
    }

    [Fact]
    public void ALeaderSeesTheApplicationsAndAcceptsOne()
    {
        using (Harness game = Open(1, 1))
        {
            // A leader's screen asks for applications with 9,6 on opening, and its one entry makes
            // the navigation flag read 1.
            Assert.True(game.Received("<- 9,6 {}"));
            Assert.True(game.RunUntil(() => Harness.Label("ArmyGroup/armyNavigations/Flag") == "1"));
            game.Click(Main + "Manage");
            game.Click("ManagementPopup(Clone)/Grid/ShenHe");
            Assert.True(game.RunUntil(() => Harness.Label(Members + "0/Name") == "Ma Chao"));
            Assert.Equal("1", Harness.Label("ArmyGroup/armyMemberWin/Tabs/Apply/Flag"));
            game.Click(Members + "0");
            // Clicking an applicant asks for confirmation; Yes sends 9,30 with the applicant's
            // user_id and the row leaves the list.
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received("<- 9,30 {\"user_id\":3001}"));
            Assert.True(game.RunUntil(() => Harness.Find(Members + "0") == null));
        }
    }

    [Theory]
    [InlineData(0, "TuiChu", "Are you sure you want to quit faction")]
    [InlineData(1, "JieSan", "Do you want to disband the faction?")]
    public void LeavingAsksThenSendsAndTheListComesBack(int place, string button, string question)
    {
        // The push that comes with 9,7 drops family_id to 0, which returns the screen to the
        // faction list.
        using (Harness game = Open(1, place, "\"9,7 push\": " + Push(0)))
        {
            game.Click(Main + "Member");
            // Members row 0 is the tester, whose popup holds only the leave button for the
            // tester's rank: TuiChu for a member, JieSan for the leader.
            game.Click(Members + "0");
            Assert.Equal(button, Buttons("MilitaryAffairsPopup(Clone)"));
            game.Click("MilitaryAffairsPopup(Clone)/Grid/" + button);
            Assert.True(Harness.Shows(question));
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received("<- 9,7 {}"));
            Assert.True(game.RunUntil(() => Harness.Find(Row + "0") != null));
            game.Run(0.25f);
            // Leaving by choice must not show the removal notice that a removal by others shows.
            Assert.False(Harness.Shows("You are remove from the faction."));
        }
    }

    [Fact]
    public void APlayerRemovedByOthersIsToldAndSeesTheList()
    {
        // Here family_id 0 arrives with the 9,13 history request rather than a leave request, so
        // the removal notice is shown.
        using (Harness game = Open(1, 0, "\"9,13 push\": " + Push(0)))
        {
            game.Click(Main + "Dynamic");
            game.Sees("You are remove from the faction.");
            Assert.True(game.RunUntil(() => Harness.Find(Row + "0") != null));
        }
    }

    [Theory]
    [InlineData(1, 2, "XuanYan,ShenHe,Cangku,JieSan", "JiaHaoYou,CheXiao,ZhuangRang,TiChu,SiLiao")]
    [InlineData(1, 3, "XuanYan,ShenHe,Cangku,JieSan", "JiaHaoYou,RenMing,ZhuangRang,TiChu,SiLiao")]
    [InlineData(2, 3, "XuanYan,ShenHe,Cangku", "JiaHaoYou,SiLiao")]
    [InlineData(0, 3, "Cangku", "JiaHaoYou,SiLiao")]
    public void TheMenusAndTheMembersFollowTheRanks(int place, int row, string manage, string buttons)
    {
        // Members row 1 is Liu Bei with family_place 1, row 2 Guan Yu with 2, and row 3 Zhang Fei
        // with none. The place passed to Open is the tester's own rank.
        using (Harness game = Open(1, place))
        {
            game.Click(Main + "Manage");
            Assert.Equal(manage, Buttons("ManagementPopup(Clone)"));
            game.Click("ManagementPopup(Clone)/CloseBtn");
            game.Click(Main + "Member");
            Assert.Equal("Leader", Harness.Label(Members + "1/Place"));
            // Only place 1 asks for applications on opening: once for a leader, and not at all for
            // ranks 2 and 0.
            Assert.Equal(place == 1 ? 1 : 0, game.Count("<- 9,6"));
            // A leader's menu on the rank-2 member offers CheXiao, and on the unranked one
            // RenMing. A viewer of rank 2 or 0 gets only JiaHaoYou and SiLiao.
            game.Click(Members + row);
            Assert.Equal(buttons, Buttons("MilitaryAffairsPopup(Clone)"));
        }
    }

    [Theory]
    [InlineData("JiaHaoYou", null, "<- 11,1 {\"suser_id\":2003,\"content\":\"I hit it off with you.", "Member")]
    [InlineData("RenMing", null, "<- 9,10 {\"type\":1,\"user_id\":2003}", "Vice Leader")]
    [InlineData("TiChu", "Are you sure you want to remove this player from the faction?？", "<- 9,8 {\"user_id\":2003}", null)]
    public void ALeadersActionOnAMemberSendsItsRequestAndTheListFollows(string button, string question, string request, string after)
    {
        // Open fills defaults only for module 9, so the friend request of the JiaHaoYou case needs
        // its own 11,1 reply.
        using (Harness game = Open(1, 1, "\"11,1\": " + Reply()))
        {
            game.Click(Main + "Member");
            // Row 3 is Zhang Fei, user 2003, without a rank.
            game.Click(Members + "3");
            game.Click("MilitaryAffairsPopup(Clone)/Grid/" + button);
            // Only removal asks first; the other actions send at once.
            if (question != null)
            {
                Assert.True(Harness.Shows(question));
                game.Click("Alert(Clone)/Buttons/Yes");
            }
            Assert.True(game.Received(request));
            // The row's Place afterwards: still Member after a friend request, Vice Leader after
            // 9,10 with type 1, and null once removal takes the row away.
            Assert.True(game.RunUntil(() => Harness.Label(Members + "3/Place") == after));
        }
    }

    [Fact]
    public void ARefusedTransferIsToldAndAGrantedOneMovesTheLeader()
    {
        // 9,9 refuses first with "Not yet", then accepts.
        using (Harness game = Open(1, 1, "\"9,9\": [{\"actionResult\": {\"result\": 0, \"msg\": \"Not yet\"}}, " + Reply() + "]"))
        {
            game.Click(Main + "Member");
            game.Click(Members + "3");
            game.Click("MilitaryAffairsPopup(Clone)/Grid/ZhuangRang");
            Assert.True(Harness.Shows("Are you sure you want to transfer the leadership to this player?？"));
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received("<- 9,9 {\"user_id\":2003}"));
            game.Sees("Not yet");
            // After the refusal, the ranks stay as they were.
            Assert.Equal("Leader", Harness.Label(Members + "1/Place"));
            Assert.Equal("Member", Harness.Label(Members + "3/Place"));
            // Yes closes the refusal's alert before the second try.
            game.Click("Alert(Clone)/Buttons/Yes");
            game.Click(Members + "3");
            game.Click("MilitaryAffairsPopup(Clone)/Grid/ZhuangRang");
            game.Click("Alert(Clone)/Buttons/Yes");
            // The granted transfer swaps the ranks of rows 3 and 1.
            Assert.True(game.RunUntil(() => Harness.Label(Members + "3/Place") == "Leader"));
            Assert.Equal("Member", Harness.Label(Members + "1/Place"));
        }
    }

    [Fact]
    public void PrivateAndFactionChatOpenOnTheirChannels()
    {
        using (Harness game = Open(1, 0))
        {
            game.Click(Main + "Chat");
            // Faction chat opens on channel 2, while private chat (SiLiao) opens on channel 3
            // aimed at the chosen member's nickname.
            Assert.Equal(2, ModelManager.GetModel<ChatModel>().DefaultChannel);
            game.Click(Main + "Member");
            game.Click(Members + "1");
            game.Click("MilitaryAffairsPopup(Clone)/Grid/SiLiao");
            Assert.Equal(3, ModelManager.GetModel<ChatModel>().DefaultChannel);
            Assert.Equal("Liu Bei", ModelManager.GetModel<ChatModel>().TargetName);
        }
    }

    [Fact]
    public void TheHistoryListsTheEventsAndReturnGoesBackToTheFaction()
    {
        using (Harness game = Open(1, 0))
        {
            game.Click(Main + "Dynamic");
            Assert.True(game.Received("<- 9,13 {}"));
            Assert.True(game.RunUntil(() => Harness.Label("ArmyGroup/armyDynamicWin/ScrollView/ListContent/FamilyDynamicItemRenderer0/Label") == "Liu Bei founded the faction."));
            // The history window replaces the main window, and Return brings the main window back.
            Assert.Null(Harness.Find(Main));
            game.Click("ArmyGroup/armyNavigations/Return");
            Assert.True(game.RunUntil(() => Harness.Find(Main + "Name") != null));
        }
    }

    [Fact]
    public void TheHallTempleShopActivitiesAndWarehouseOpenTheirWindows()
    {
        // The shop tabs and the warehouse need lists with goods, so 9,17, 9,18 and 9,20 override
        // their empty defaults.
        using (Harness game = Open(1, 0, "\"9,17\": " + Reply("\"list\": [{\"ctype\": \"item_consume\", \"id\": 12093, \"num\": 1}]"),
            "\"9,18\": " + Reply("\"list\": [{\"shop_id\": 11, \"ctype\": \"item_consume\", \"id\": 10001, \"num\": 5, \"price\": 50}]"),
            "\"9,20\": " + Reply("\"list\": [{\"ctype\": \"item_consume\", \"id\": 3001, \"num\": 3}]")))
        {
            game.Click(Main + "Build/200001");
            Assert.True(game.Received("<- 9,14 {}"));
            // The hall level is the lv of build 200001, 3.
            Assert.True(game.RunUntil(() => Harness.Label("ArmyGroup/armyHallWin/LvLabel") == "LV.3"));

            game.Click("ArmyGroup/armyNavigations/Return");
            game.Click(Main + "Build/200002");
            game.Click("ArmyGroup/armyYasukuniWin/Worship2");
            Assert.True(game.Received("<- 9,15 {\"type\":2}"));
            // After a worship of type 2, Worship1 is disabled as well.
            Assert.True(game.RunUntil(() => !Harness.Find("ArmyGroup/armyYasukuniWin/Worship1").GetComponent<UIButton>().isEnabled));

            game.Click("ArmyGroup/armyNavigations/Return");
            game.Click(Main + "Build/200004");
            Assert.True(game.Received("<- 9,17 {}"));
            game.Sees("Collector's Jade");
            game.Click("ArmyGroup/armyShopWin/Tabs/Common");
            Assert.True(game.Received("<- 9,18 {}"));
            game.Sees("Silver Purse");
            game.Click("ArmyGroup/armyShopWin/ScrollView/ListContent/GoodsItemRenderer0");
            // Buying asks with the price, 50, then sends the shop_id, 11.
            Assert.True(Harness.Shows("Spend 50 contribution to buy it?"));
            game.Click("Alert(Clone)/Buttons/Yes");
            Assert.True(game.Received("<- 9,29 {\"shop_id\":11}"));

            game.Click("ArmyGroup/armyNavigations/Return");
            game.Click(Main + "Build/200005");
            Assert.True(game.Received("<- 9,19 {}"));
            Assert.True(game.RunUntil(() => Harness.Find("ArmyGroup/armyActivityWin/DragonBossBattle") != null));
            game.Click("ArmyGroup/armyActivityWin/DragonBossBattle");
            // An activity entry leaves the faction screens: the activity window is gone after the
            // click.
            Assert.Null(Harness.Find("ArmyGroup/armyActivityWin"));

            game.Click("ArmyGroup/armyNavigations/Return");
            game.Click(Main + "Manage");
            game.Click("ManagementPopup(Clone)/Grid/Cangku");
            Assert.True(game.Received("<- 9,20 {}"));
            game.Sees("Silver Pouch");
        }
    }

    [Fact]
    public void TheDungeonShowsItsLevelAndAttemptsAndAStageOpensItsTeamRoom()
    {
        using (Harness game = Open(1, 0))
        {
            OpenStage(game);
            Assert.True(game.Received("<- 9,16 {}"));
            Assert.Equal("LV.2", Harness.Label(Copy + "LvLabel"));
            // From 9,16: curproc 2 of max_fight 3 attempts, and suproc 1 of max_sup 2 assists.
            Assert.Equal("Remaining attempts:[00ff00] 2/3[-] times\nAssist Times: [ffff00]1/2 times[-]", Harness.Label(Copy + "PromptCanvas/FrequencyLabel"));
            // The total is allscore 1200 from 9,5, and the upgrade need is max minus cur of build
            // 200003: 1500 - 800 = 700.
            Assert.Equal("[ffff00]Total Build Point:[-] 1200\n[ffff00]Upgrade needs: [-]700", Harness.Label(Copy + "RightInfoLabel"));
            Assert.Equal("Yellow Turban Camp", Harness.Label(Copy + "ScrollView/ListContent/ArmyCopyItemRenderer0/Name"));
            Assert.Equal("Yellow Turban Camp", Harness.Label(Room + "Name/Label"));
            Assert.Equal("[42FF00]Enemy Troops:: 3[-]", Harness.Label(Room + "EnemyNum"));
            Assert.Equal("5000", Harness.Label(Room + "Silver/SilverNum"));
            // The room's first open team is OpenTeam from the 9,21 reply.
            Assert.Equal("Liu Bei", Harness.Label(Room + "ScrollView/ListContent/ArmyCopyBigTeamItemRenderer0/Name"));
        }
    }

    [Fact]
    public void AFactionShownForABuildingOpensItAndItAsksAgainEveryFiveSeconds()
    {
        // ShowType is static and is set before Open because the screen acts on it when it opens;
        // later tests rely on it being back to 0, which this test asserts.
        ArmyGroupModel.ShowType = 3;
        using (Harness game = Open(1, 0))
        {
            Assert.True(game.Received("<- 9,16 {}"));
            // With ShowType 3 the dungeon window opens at once: it asks for 9,16 but for no
            // stage's 9,21.
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 9,21"));
            Assert.True(game.RunUntil(() => Harness.Label(Copy + "LvLabel") == "LV.2"));
            Assert.Equal(0, ArmyGroupModel.ShowType);
            // After 5.5 s exactly one more 9,16 has gone out, the refresh every five seconds.
            game.Run(5.5f);
            Assert.Equal(2, game.Count("<- 9,16"));
        }
    }

    [Fact]
    public void AStagesDropsAndExplanationAreShown()
    {
        using (Harness game = Open(1, 0))
        {
            OpenStage(game);
            game.Click(Room + "RewardBtn");
            // The drops popup shows 5000 coins and at least two goods, and ExplainBtn fills the
            // explain window with the stage text.
            Assert.True(Harness.Shows("Possible drops"));
            Assert.Equal("5000", Harness.Label("RewardShowPopup(Clone)/Coins"));
            Assert.NotNull(Harness.Find("RewardShowPopup(Clone)/List/GoodsItemRenderer1"));
            game.Click(Room + "ExplainBtn");
            Assert.Equal("Defeat the Yellow Turban leaders with your faction.", Harness.Label(Copy + "ArmyCopyExplainWin/Desc"));
        }
    }

    [Fact]
    public void CreatingATeamMakesThePlayerItsLeaderWhoDismissesIt()
    {
        using (Harness game = Open(1, 0))
        {
            OpenStage(game);
            game.Click(Room + "Btns/CreateRankBtn");
            // Creating sends the stage fuid. The MyTeam reply makes the tester leader, so the
            // leave button reads Dismiss Team and sends 9,26 rather than 9,24.
            Assert.True(game.Received("<- 9,22 {\"fuid\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(Room + "ScrollView/ListContent/ArmyCopySmallTeamItemRenderer0/Name") == "Tester"));
            Assert.Equal("Dismiss Team", Harness.Label(Room + "Btns/LeaveBtn/Label"));
            game.Click(Room + "Btns/LeaveBtn");
            Assert.True(game.Received("<- 9,26 {}"));
        }
    }

    [Fact]
    public void JoiningATeamLetsThePlayerLeaveItAndClosingTheRoomLeavesToo()
    {
        using (Harness game = Open(1, 0))
        {
            OpenStage(game);
            game.Click(Room + "ScrollView/ListContent/ArmyCopyBigTeamItemRenderer0/JoinBtn");
            // Joining sends OpenTeam's team_id.
            Assert.True(game.Received("<- 9,23 {\"team_id\":\"t1\"}"));
            Assert.True(game.RunUntil(() => Harness.Label(Room + "Btns/LeaveBtn/Label") == "Leave the Team"));
            // In JoinedTeam the tester is row 1 with pri 0, so that row has no FightBtn.
            Assert.Null(Harness.Find(Room + "ScrollView/ListContent/ArmyCopySmallTeamItemRenderer1/FightBtn"));
            game.Click(Room + "Btns/LeaveBtn");
            Assert.True(game.Received("<- 9,24 {}"));
            game.Click(Room + "ScrollView/ListContent/ArmyCopyBigTeamItemRenderer0/JoinBtn");
            Assert.True(game.RunUntil(() => Harness.Label(Room + "Btns/LeaveBtn/Label") == "Leave the Team"));
            game.Click(Room + "CloseBtn");
            // Closing the room while in a team sends a second 9,24.
            Assert.True(game.RunUntil(() => game.Count("<- 9,24") == 2));
        }
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(0, true)]
    public void OnlyAnAssistOnlyJoinIsAskedFirst(int attempts, bool asked)
    {
        // curproc is the attempts left. With 1 the join goes straight out; with 0 the player can
        // only assist and is asked first.
        string fuben = Reply("\"curproc\": " + attempts + ", \"max_fight\": 3, \"suproc\": 1, \"max_sup\": 2, \"list\": [{\"fuid\": 1, \"num\": 1, \"status\": 1}]");
        using (Harness game = Open(1, 0, "\"9,16\": " + fuben))
        {
            OpenStage(game);
            game.Click(Room + "ScrollView/ListContent/ArmyCopyBigTeamItemRenderer0/JoinBtn");
            Assert.Equal(asked, Harness.Shows("Assisting players will not be rewarded with items.,Do you want to continue "));
            if (asked)
            {
                // Half a second with no 9,23 shows that the join waits for the answer.
                game.Run(0.5f);
                Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 9,23"));
                game.Click("Alert(Clone)/Buttons/Yes");
            }
            Assert.True(game.Received("<- 9,23 {\"team_id\":\"t1\"}"));
        }
    }

    [Fact]
    public void TheRoomIsAskedAgainOnRefreshAndItsChatIsTheFactions()
    {
        using (Harness game = Open(1, 0))
        {
            OpenStage(game);
            game.Click(Room + "Btns/RefreshBtn");
            // Refresh asks for the room again and, by the at-least check, the dungeon info too.
            Assert.True(game.RunUntil(() => game.Count("<- 9,21 {\"fuid\":1}") == 2));
            Assert.True(game.Count("<- 9,16") >= 2);
            game.Click(Room + "Btns/ChatBtn");
            Assert.Equal(2, ModelManager.GetModel<ChatModel>().DefaultChannel);
        }
    }

    [Fact]
    public void TheLeadersFightShowsTheRoundsThenTheRewardsThenAsksAgain()
    {
        using (Harness game = Open(1, 0))
        {
            OpenStage(game);
            game.Click(Room + "Btns/CreateRankBtn");
            Assert.True(game.RunUntil(() => Harness.Find(Room + "ScrollView/ListContent/ArmyCopySmallTeamItemRenderer0/FightBtn") != null));
            // Only the team leader's row has a FightBtn, and it sends 9,27.
            game.Click(Room + "ScrollView/ListContent/ArmyCopySmallTeamItemRenderer0/FightBtn");
            Assert.True(game.Received("<- 9,27 {}"));
            string rounds = "ArmyCopyFightWin(Clone)/ScrollView/ListContent/ArmyCopyStandingsItemRenderer";
            // Each battleRoundInfo becomes a row: Right is the second userinfo's nickName, and
            // winSide 1 reads Win while 2 reads Lose.
            Assert.True(game.RunUntil(() => Harness.Label(rounds + "1/Right") == "Zhang Bao"));
            Assert.Equal("Zhang Jiao", Harness.Label(rounds + "0/Right"));
            Assert.Equal("Win", Harness.Label(rounds + "0/Result"));
            Assert.Equal("Lose", Harness.Label(rounds + "1/Result"));
            int asked = game.Count("<- 9,21");
            game.Click("ArmyCopyFightWin(Clone)/Confirm");
            // The finish popup shows the reply's silver, 500, and getexp, 100.
            Assert.Equal("500", Harness.Label("BattleFamilyFinish(Clone)/Silver"));
            Assert.Equal("100", Harness.Label("BattleFamilyFinish(Clone)/Exp"));
            game.Click("BattleFamilyFinish(Clone)/Confirm");
            // Confirming the finish asks for the room again with 9,21 and closes the popup.
            Assert.True(game.RunUntil(() => game.Count("<- 9,21") > asked));
            Assert.Null(Harness.Find("BattleFamilyFinish(Clone)"));
        }
    }

    [Fact]
    public void AFullTeamStartsItsFightWhenTheLeaderTicksAuto()
    {
        // A 9,22 reply with three members fills the team.
        string full = Teams("", MyTeam + ", {\"userid\": 2001, \"nickname\": \"Liu Bei\", \"level\": 30}, {\"userid\": 2002, \"nickname\": \"Guan Yu\", \"level\": 28}");
        using (Harness game = Open(1, 0, "\"9,22\": " + full))
        {
            OpenStage(game);
            game.Click(Room + "Btns/CreateRankBtn");
            Assert.True(game.RunUntil(() => Harness.Find(Room + "Btns/AutoCheck") != null));
            // With the team full but AutoCheck unticked, no fight starts within half a second.
            // Ticking it sends 9,27.
            game.Run(0.5f);
            Assert.DoesNotContain(game.Server.Requests, r => r.StartsWith("<- 9,27"));
            game.Click(Room + "Btns/AutoCheck");
            Assert.True(game.Received("<- 9,27 {}"));
        }
    }
}
