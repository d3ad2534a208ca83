using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Attributes of a treasure from its XmlItemTreasure row and its level, by XmlNumericBaseCell id.
/// </summary>
public static class TreasureHelper
{
    /// <summary>
    /// Each attribute of base_attribute plus grow_attribute * level ("1:100", "1:10", level 3: {1: 130}).
    /// </summary>
    public static Dictionary<int, float> CalculateAttribute(TreasureValue value)
    {
        Dictionary<int, float> attr = new Dictionary<int, float>();
        XmlItemTreasure xml = XmlModel.Get<XmlItemTreasure>(value.item_id);
        if (xml != null)
        {
            Add(attr, xml.base_attribute, 1);
            Add(attr, xml.grow_attribute, value.level);
        }
        return attr;
    }

    /// <summary>
    /// One line per attribute, e.g. "HP +130\n"; a percentage (num_type 2) ends with "%".
    /// </summary>
    public static string GetBaseAttributeString(TreasureValue value)
    {
        string text = string.Empty;
        foreach (KeyValuePair<int, float> pair in CalculateAttribute(value))
        {
            XmlNumericBaseCell cell = XmlModel.Get<XmlNumericBaseCell>(pair.Key);
            if (cell != null)
            {
                text += cell.display + " +" + pair.Value + (cell.num_type == 2 ? "%" : string.Empty) + "\n";
            }
        }
        return text;
    }

    public static string GetAttributeString(object value)
    {
        return GetBaseAttributeString((TreasureValue)value);
    }

    private static void Add(Dictionary<int, float> attr, string list, int times)
    {
        if (string.IsNullOrEmpty(list))
        {
            return;
        }
        foreach (string entry in list.Split(','))
        {
            string[] pair = entry.Split(':');
            int id = int.Parse(pair[0]);
            float amount = float.Parse(pair[1], CultureInfo.InvariantCulture) * times;
            float held;
            attr.TryGetValue(id, out held);
            attr[id] = held + amount;
        }
    }
}
