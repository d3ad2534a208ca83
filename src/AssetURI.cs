/// <summary>
/// Where assets are: paths under Resources for prefabs, atlases, textures and sounds, and URLs
/// (from Config) for the server list and the data and script packs.
/// </summary>
public static class AssetURI
{
    public static string GetModulePath(string module, string name)
    {
        // Module prefabs sit in a folder named after the module: ("ArmyGroup",
        // "FamilyMemberItemRenderer") gives "Modules/ArmyGroup/FamilyMemberItemRenderer", and
        // AssetManager.LoadModule passes the same name twice.
        return "Modules/" + module + "/" + name;
    }

    public static string GetControlsPath(string name)
    {
        return "Controls/" + name;
    }

    public static string GetCommonPath(string name)
    {
        return "Common/" + name;
    }

    public static string GetEffectPath(string name)
    {
        return "Effects/" + name;
    }

    public static string GetUIEffectsPath(string name)
    {
        return "UIEffects/" + name;
    }

    public static string GetHeroPath(object name)
    {
        // Takes an object, so a numeric id is concatenated as is: 1001 gives "Heroes/1001".
        return "Heroes/" + name;
    }

    public static string GetDungeonMapPath(string name)
    {
        return "DungeonMaps/" + name;
    }

    public static string GetTowerPath(object name)
    {
        return "Towers/" + name;
    }

    public static string GetBattleScenePath(object name)
    {
        return "BattleScenes/" + name;
    }

    public static string GetAudioPath(string folder, string name)
    {
        return "Audio/" + folder + "/" + name;
    }

    public static string GetChannelXmlPath(string name)
    {
        // No separator is added between the Config base and the name, so the base has to end with
        // one itself.
        return Config.ChannelURL + name + ".xml";
    }

    public static string GetBackupChannelPath(string name)
    {
        return Config.BackupChannelURL + name + ".xml";
    }

    public static string GetXmlBundlePath(object path, object version)
    {
        // All trailing slashes are trimmed so exactly one separates base and version: "packs/" or
        // "packs//" with version 7 both give "packs/7/xml.ab".
        return path.ToString().TrimEnd('/') + "/" + version + "/xml.ab";
    }

    public static string GetScriptBundlePath(object path, object version)
    {
        // Built the same way as the xml pack path, ending in "script.ab".
        return path.ToString().TrimEnd('/') + "/" + version + "/script.ab";
    }
}
