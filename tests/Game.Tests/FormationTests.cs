using Xunit;

public class FormationTests
{
    private const string Ok = "\"actionResult\": {\"result\": 1, \"msg\": \"\"}";
    private const string Heroes = "Formation/Backup/ScrollPanel/ListContent/FormationBackupHeroRenderer";
    private const string Bodies = "Formation/Lineup/HeroPanel/HeroBody/Grid/FormationBodyRenderer";
    private const string Equips = "Formation/Equips/FormationBackupEquipRenderer";
    private const string Genuines = "Formation/Genuines/FormationBackupGenuineRenderer";

    // At level 30: Liu Bei leads the line-up (place 1) wearing an Iron Sword (101) and a Qi of
    // Might (402, slot 1); Zhang Fei is a partner (place 7), Guan Yu in reserve. In the bag: a
    // Leather Armour (102), a Dragon Blade (103), a Qi of Might (401), a Qi of Growth (403, only for
    // feeding) and a Red Robe (301).
    private const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 30, \"hero_id\": 1, \"is_newer\": 1}, "
        + "\"hero\": [{\"htid\": 10, \"hero_id\": 1, \"hero_name\": \"Liu Bei\", \"hero_level\": 30, \"hpos\": 1}, {\"htid\": 11, \"hero_id\": 1001, \"hero_name\": \"Guan Yu\", \"hero_level\": 20, \"hpos\": 0}, "
        + "{\"htid\": 12, \"hero_id\": 1002, \"hero_name\": \"Zhang Fei\", \"hero_level\": 20, \"hpos\": 7}], "
        + "\"equip\": [{\"etid\": 101, \"item_id\": 2001, \"level\": 5, \"hpos\": 1}, {\"etid\": 102, \"item_id\": 2002, \"level\": 3, \"hpos\": 0}, {\"etid\": 103, \"item_id\": 2003, \"level\": 1, \"hpos\": 0}], "
        + "\"genuine\": [{\"etid\": 401, \"item_id\": 9001, \"level\": 3, \"hpos\": 0}, {\"etid\": 402, \"item_id\": 9001, \"level\": 1, \"hpos\": 1, \"position\": 1}, {\"etid\": 403, \"item_id\": 9002, \"level\": 1, \"hpos\": 0}], "
        + "\"dress\": [{\"etid\": 301, \"item_id\": 8001, \"level\": 2, \"hpos\": 0}]}";

    private static Harness Open(params string[] entries)
    {
        return Harness.Open("Formation", Player, entries);
    }

    private static string Hero(string name, int hpos)
    {
        return "{\"htid\": " + (name == "Guan Yu" ? 11 : 12) + ", \"hero_id\": " + (name == "Guan Yu" ? 1001 : 1002) + ", \"hero_name\": \"" + name + "\", \"hero_level\": 20, \"hpos\": " + hpos + "}";
    }

    [Fact]
    public void PickingAPlacesFigureShowsItsHeroOrBringsUpTheBackupHeroesForIt()
    {
        using (Harness game = Open("\"2,5\": {" + Ok + ", \"heroinfo\": [" + Hero("Guan Yu", 2) + "]}"))
        {
            game.Click(Bodies + "0");
            Assert.Equal("Liu Bei", Harness.Label("HeroPopup(Clone)/Name"));
            game.Click("HeroPopup(Clone)/Buttons/Back");
            game.Click(Bodies + "1");
            Assert.Equal("Zhang Fei", Harness.Label(Heroes + "0/heroName"));
            Assert.Equal("Guan Yu", Harness.Label(Heroes + "1/heroName"));
            game.Click(Heroes + "1/lineup");
            Assert.True(game.Received("<- 2,5 {\"pos\":2,\"htid\":11}"));
            Assert.True(game.RunUntil(() => Harness.Label(Bodies + "1/heroName") == "Guan Yu"));
            Assert.Null(Harness.Find(Heroes + "1"));
            game.Click("Formation/Lineup/HeroPanel/HeroAttribute/AutoEquip");
            Assert.True(game.Received("<- 3,19 {\"pos\":2}"));
        }
    }

    [Fact]
    public void APartnerIsTakenDownToTheReserve()
    {
        using (Harness game = Open("\"2,7\": {" + Ok + ", \"heroinfo\": [" + Hero("Zhang Fei", 0) + "]}"))
        {
            game.Click(Heroes + "0/lineup");
            Assert.True(game.Received("<- 2,7 {\"pos\":7,\"htid\":12}"));
            Assert.True(game.RunUntil(() => Harness.Label(Heroes + "1/heroName") == "Zhang Fei"));
            Assert.Equal("Guan Yu", Harness.Label(Heroes + "0/heroName"));
        }
    }

    [Fact]
    public void ABackupHeroGoesToThePickedPartnerPlaceNotALockedOne()
    {
        string partners = "Formation/Lineup/PartnerPanel/ListContent/FormationHeadRenderer";
        using (Harness game = Open("\"2,6\": [{\"actionResult\": {\"result\": 0, \"msg\": \"No room\"}}, {" + Ok + ", \"heroinfo\": [" + Hero("Guan Yu", 8) + "]}]"))
        {
            Assert.Equal("LV.40", Harness.Label(partners + "2/lockLevel"));
            game.Click(partners + "2");
            Assert.Null(Harness.Find(partners + "2/selected"));
            game.Click(partners + "1");
            game.Click(Heroes + "1/lineup");
            Assert.True(game.Received("<- 2,6 {\"pos\":8,\"htid\":11}"));
            game.Sees("No room");
            game.Click("Alert(Clone)/Buttons/Yes");
            game.Click(Heroes + "1/lineup");
            Assert.True(game.RunUntil(() => Harness.Find(partners + "1/headIcon") != null));
            Assert.Equal("hero_1001", Harness.Find(partners + "1/headIcon").GetComponent<UISprite>().spriteName);
        }
    }

    [Fact]
    public void EquipmentIsSetOnTakenOffAndEquippedInOneGo()
    {
        string moved = "\"itemvo\": [{\"etid\": 103, \"item_id\": 2003, \"level\": 1, \"hpos\": 1}, {\"etid\": 101, \"item_id\": 2001, \"level\": 5, \"hpos\": 0}], \"treasurevo\": []";
        using (Harness game = Open("\"3,17\": {" + Ok + ", " + moved + "}", "\"3,18\": {" + Ok + ", \"itemvo\": [], \"treasurevo\": []}",
            "\"3,19\": {" + Ok + ", \"itemvo\": [], \"treasurevo\": []}"))
        {
            // Worn first, then the backup pieces by minor type: the Dragon Blade (1), the Leather Armour (2).
            Assert.Equal("Iron Sword", Harness.Label(Equips + "0/equipName"));
            Assert.Equal("Dragon Blade", Harness.Label(Equips + "1/equipName"));
            game.Click(Equips + "1/Setup");
            Assert.True(game.Received("<- 3,17 {\"pos\":1,\"etid\":103,\"minor_type\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(Equips + "0/equipName") == "Dragon Blade"));
            Assert.Equal("@Liu Bei", Harness.Label(Equips + "0/lineupTips"));
            Assert.Equal("Iron Sword", Harness.Label(Equips + "1/equipName"));
            game.Click(Equips + "0/Setup");
            Assert.True(game.Received("<- 3,18 {\"pos\":1,\"etid\":103,\"minor_type\":1}"));
            game.Click("Formation/Lineup/HeroPanel/HeroAttribute/AutoEquip");
            Assert.True(game.Received("<- 3,19 {\"pos\":1}"));
        }
    }

    [Fact]
    public void GenuinesAreSetOnTakenOffAndSetInOneGo()
    {
        using (Harness game = Open("\"6,8\": {" + Ok + ", \"listvo\": [{\"etid\": 401, \"item_id\": 9001, \"level\": 3, \"hpos\": 1, \"position\": 1}, {\"etid\": 402, \"item_id\": 9001, \"level\": 1, \"hpos\": 0}]}",
            "\"6,10\": {" + Ok + ", \"listvo\": []}", "\"6,9\": {" + Ok + ", \"listvo\": []}"))
        {
            // The Qi of Growth only feeds others: it is not listed.
            Assert.Equal("1", Harness.Label(Genuines + "0/level"));
            Assert.Equal("3", Harness.Label(Genuines + "1/level"));
            Assert.Null(Harness.Find(Genuines + "2"));
            game.Click(Genuines + "1/Setup");
            Assert.True(game.Received("<- 6,8 {\"hpos\":1,\"etid\":401,\"position\":1}"));
            Assert.True(game.RunUntil(() => Harness.Label(Genuines + "0/level") == "3"));
            Assert.Equal("Attack+16", Harness.Label(Genuines + "0/attribute"));
            game.Click(Genuines + "0/Setup");
            Assert.True(game.Received("<- 6,10 {\"hpos\":1,\"etid\":401,\"position\":1}"));
            game.Click("Formation/OneKeyGenuine");
            Assert.True(game.Received("<- 6,9 {\"hpos\":1}"));
        }
    }

    [Fact]
    public void ADressRowShowsItsStatsAndIsSetOnTheSelectedHero()
    {
        using (Harness game = Open("\"3,17\": {" + Ok + ", \"itemvo\": [], \"treasurevo\": []}",
            "\"3,17 push\": [{\"module\": 2, \"cmd\": 2, \"data\": {\"dress\": [{\"etid\": 301, \"item_id\": 8001, \"hpos\": 1}]}}]"))
        {
            string row = "Formation/Dresses/DressBackupItemRenderer0/";
            Assert.Equal("HP: +240\nAttack: +24\nDEF: +12", Harness.Label(row + "Attribute/Label1"));
            Assert.Equal("RES: +12\nFinal DMG: +1\nFinal ReDMG: +1", Harness.Label(row + "Attribute/Label2"));
            game.Click(row + "Item/Icon");
            Assert.Equal("Red Robe", Harness.Label("DressPopup(Clone)/Name"));
            game.Click("DressPopup(Clone)/Back");
            game.Click(row + "Setup");
            Assert.True(game.Received("<- 3,17 {\"pos\":1,\"etid\":301,\"minor_type\":8}"));
            Assert.True(game.RunUntil(() => ModelManager.GetModel<GlobalModel>().EquipDresses[0].hpos == 1));
            game.Click("Formation/Lineup/HeadPanel/ScrollView/ListContent/FormationHeadRenderer0");
            Assert.Null(Harness.Find(row));
        }
    }
}
