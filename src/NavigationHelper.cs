using System.Collections.Generic;

/// <summary>
/// Named flags that mark where the player is guided to next (e.g. a new item in the bag).
/// </summary>
public static class NavigationHelper
{
    private static HashSet<string> mFlags = new HashSet<string>();

    public static bool HasFlag(string flag)
    {
        return mFlags.Contains(flag);
    }

    public static void RemoveFlag(string flag)
    {
        mFlags.Remove(flag);
    }
}
