/// <summary>
/// Settings of the client. The login screen fills most of them from the shipped config.
/// </summary>
public static class Config
{
    /// <summary>
    /// Size of the UI layout in NGUI units.
    /// </summary>
    public const int RealWidth = 640;
    public const int RealHeight = 1136;

    /// <summary>
    /// Width over height of the screen.
    /// </summary>
    public static float Aspect = (float)RealWidth / RealHeight;

    public static PlatformTarget Target = PlatformTarget.Test;
    public static string Version = "1.0.0";
    public static string Host = "127.0.0.1";
    public static string AppID = string.Empty;
    public static string Channel = string.Empty;
    public static string Platform = string.Empty;

    /// <summary>
    /// Where the login screen loads the server list from, and the fallback.
    /// </summary>
    public static string ChannelURL = string.Empty;
    public static string BackupChannelURL = string.Empty;

    /// <summary>
    /// Where the data and script packs are downloaded from, and their versions.
    /// </summary>
    public static string XmlPath = string.Empty;
    public static int XmlVersion = 0;
    public static int ScriptVersion = 0;

    public static bool IsDebugVersion = false;
    public static bool IsShowVip = true;
}
