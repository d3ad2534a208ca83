using System.Collections;

/// <summary>
/// The sundries shop's order: bundles that can still be bought first, each part by id.
/// </summary>
public class SundriesShopItemValueComparer : IComparer
{
    public static readonly SundriesShopItemValueComparer Instance = new SundriesShopItemValueComparer();

    public int Compare(object x, object y)
    {
        SundriesShopItemValue a = (SundriesShopItemValue)x;
        SundriesShopItemValue b = (SundriesShopItemValue)y;
        bool aLeft = a.hnum > 0;
        bool bLeft = b.hnum > 0;
        return aLeft != bLeft ? (aLeft ? -1 : 1) : a.id.CompareTo(b.id);
    }
}
