/*
 * Sorts treasures for display: worn before unworn, then higher quality and higher level first,
 * then ascending item_id. Compare returns 0 only when all four keys are equal.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders treasures: worn ones first, then by quality, then level (both highest first), then by
/// item_id.
/// </summary>
public class TreasureComparer : IComparer, IComparer<TreasureValue>
{
    public static readonly TreasureComparer Instance = new TreasureComparer();

    public int Compare(object x, object y)
    {
        return Compare(x as TreasureValue, y as TreasureValue);
    }

    public int Compare(TreasureValue x, TreasureValue y)
    {
        // y is compared to x so that true (worn) sorts before false: x worn and y not worn gives
        // -1.
        int result = (y.hpos != 0).CompareTo(x.hpos != 0);
        if (result == 0)
        {
            result = Quality(y).CompareTo(Quality(x));
        }
        if (result == 0)
        {
            result = y.level.CompareTo(x.level);
        }
        return result != 0 ? result : x.item_id.CompareTo(y.item_id);
    }

    private static int Quality(TreasureValue value)
    {
        XmlItemTreasure xml = XmlModel.Get<XmlItemTreasure>(value.item_id);
        // A treasure without a row counts as quality 0.
        return xml != null ? xml.quality : 0;
    }
}
