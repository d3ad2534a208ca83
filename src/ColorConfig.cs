using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours of item and hero qualities, as colours and as NGUI colour tags.
/// </summary>
public static class ColorConfig
{
    public static Color Gray = new Color(0.5f, 0.5f, 0.5f);
    public static Color Green = new Color(0f, 1f, 0f);

    // Indexed by quality: white, white, green, blue, purple, orange, red.
    private static readonly string[] mColors = { "ffffff", "ffffff", "00ff00", "00a2ff", "e15cff", "ff9c00", "ff0000" };

    public static Color GetColor(object quality)
    {
        string hex = GetHex(Convert.ToInt32(quality, CultureInfo.InvariantCulture));
        return new Color(Channel(hex, 0), Channel(hex, 2), Channel(hex, 4));
    }

    /// <summary>
    /// NGUI colour tag of the quality, e.g. "[00ff00]".
    /// </summary>
    public static string GetColorStr(int quality)
    {
        return "[" + GetHex(quality) + "]";
    }

    public static string FormatText(string text, string color)
    {
        return color + text + "[-]";
    }

    private static string GetHex(int quality)
    {
        return mColors[Math.Max(0, Math.Min(quality, mColors.Length - 1))];
    }

    private static float Channel(string hex, int start)
    {
        return Convert.ToInt32(hex.Substring(start, 2), 16) / 255f;
    }
}
