using System.Collections;

/// <summary>
/// Orders heroes by quality, then level, highest first, then by table id.
/// </summary>
public class HeroComparer : IComparer
{
    public static readonly HeroComparer Instance = new HeroComparer();

    public int Compare(object x, object y)
    {
        HeroValue a = x as HeroValue;
        HeroValue b = y as HeroValue;
        int result = XmlModel.Get<XmlHero>(b.hero_id).quality.CompareTo(XmlModel.Get<XmlHero>(a.hero_id).quality);
        if (result == 0)
        {
            result = b.hero_level.CompareTo(a.hero_level);
        }
        return result != 0 ? result : a.hero_id.CompareTo(b.hero_id);
    }
}
