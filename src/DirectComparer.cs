using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders item stacks by quality, best first, then by table id.
/// </summary>
public class DirectComparer : IComparer, IComparer<DirectValue>
{
    public static readonly DirectComparer Instance = new DirectComparer();

    public int Compare(object x, object y)
    {
        return Compare(x as DirectValue, y as DirectValue);
    }

    public int Compare(DirectValue x, DirectValue y)
    {
        int quality = XmlModel.Get<XmlItemDirect>(y.item_id).quality - XmlModel.Get<XmlItemDirect>(x.item_id).quality;
        return quality != 0 ? quality : x.item_id - y.item_id;
    }
}
