/*
 * Each comparison looks up both pieces' XmlItemArm rows and compares b to a on the first three
 * keys, so higher values sort first.
 */
using System.Collections;

/// <summary>
/// Orders equipment by quality, aptitude and level, highest first, then by table id.
/// </summary>
public class EquipComparer : IComparer
{
    public static readonly EquipComparer Instance = new EquipComparer();

    public int Compare(object x, object y)
    {
        EquipValue a = x as EquipValue;
        EquipValue b = y as EquipValue;
        XmlItemArm xa = XmlModel.Get<XmlItemArm>(a.item_id);
        XmlItemArm xb = XmlModel.Get<XmlItemArm>(b.item_id);
        // For example, with quality 4 on a and 3 on b, 3.CompareTo(4) = -1, so a comes first.
        int result = xb.quality.CompareTo(xa.quality);
        if (result == 0)
        {
            result = xb.qualifications.CompareTo(xa.qualifications);
        }
        if (result == 0)
        {
            result = b.level.CompareTo(a.level);
        }
        // Pieces equal on all three keys fall back to ascending item_id.
        return result != 0 ? result : a.item_id.CompareTo(b.item_id);
    }
}
