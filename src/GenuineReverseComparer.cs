/*
 * A non-generic IComparer for sorting genuine lists; each comparison looks up both items'
 * XmlZhenqi quality.
 */
using System.Collections;

/// <summary>
/// Orders genuines by quality, then level, highest first.
/// </summary>
public class GenuineReverseComparer : IComparer
{
    public static readonly GenuineReverseComparer Instance = new GenuineReverseComparer();

    public int Compare(object x, object y)
    {
        GenuineValue a = x as GenuineValue;
        GenuineValue b = y as GenuineValue;
        // Comparing b to a gives descending order: quality 3 sorts before 2, and equal qualities
        // fall back to the higher level.
        int result = XmlModel.Get<XmlZhenqi>(b.item_id).quality.CompareTo(XmlModel.Get<XmlZhenqi>(a.item_id).quality);
        return result != 0 ? result : b.level.CompareTo(a.level);
    }
}
