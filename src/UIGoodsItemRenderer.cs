using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using BELVODOR.Common;
using UnityEngine;

/// <summary>
/// The icon of one goods value (DirectValue, EquipValue, HeroValue..., or a ResourceValue, shown as
/// what ToValue gives): icon, quality frame, name (GoodName) and amount. A click hands ITEM_CLICK
/// with the value to eventHandler; ShowItem opens the value's detail popup.
/// </summary>
public class UIGoodsItemRenderer : UIItemRenderer
{
    public static string ITEM_CLICK = "clickGoodsItem";

    public UISprite icon;
    public UISprite border;
    public UILabel GoodName;
    public UILabel num;

    protected override void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickGoods;
        base.Start();
    }

    protected override void CommitData()
    {
        object value = ToGoods(mData);
        string name, head, info;
        int quality;
        int count = Describe(value, out name, out head, out quality, out info);
        icon.spriteName = head;
        border.spriteName = "item_frame_" + quality;
        GoodName.text = name;
        GoodName.color = ColorConfig.GetColor(quality);
        num.text = count > 1 ? count.ToString() : string.Empty;
    }

    private void OnClickGoods(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler(ITEM_CLICK, mData);
        }
    }

    /// <summary>
    /// Equipment opens EquipPopup, a hero HeroPopup, any other goods an Alert with its name and
    /// description.
    /// </summary>
    public static void ShowItem(object data)
    {
        object value = ToGoods(data);
        if (value is EquipValue)
        {
            EquipPopup.Show(value, "Back", null, EquipPopup.Type.Owner);
        }
        else if (value is HeroValue)
        {
            HeroPopup.Show(value, "Back");
        }
        else
        {
            string name, head, info;
            int quality;
            Describe(value, out name, out head, out quality, out info);
            Alert.Show(info, name);
        }
    }

    private static object ToGoods(object data)
    {
        ResourceValue resource = data as ResourceValue;
        return resource != null && resource.ctype != "resource" ? resource.ToValue() : data;
    }

    /// <summary>
    /// The name, icon, quality and description of a goods value from its table row; returns its
    /// amount (num, 1 for kinds without one).
    /// </summary>
    public static int Describe(object value, out string name, out string head, out int quality, out string info)
    {
        object row = null;
        Type table;
        if (value != null && mTables.TryGetValue(value.GetType(), out table))
        {
            FieldInfo id = value.GetType().GetField("item_id") ?? value.GetType().GetField(value is HeroValue ? "hero_id" : "id");
            row = typeof(XmlModel).GetMethod("Get").MakeGenericMethod(table).Invoke(null, new object[] { id.GetValue(value) });
        }
        name = Field(row, "name");
        head = Field(row, "head_icon");
        info = Field(row, "info");
        int.TryParse(Field(row, "quality"), out quality);
        FieldInfo num = value != null ? value.GetType().GetField("num") : null;
        return num != null ? (int)num.GetValue(value) : 1;
    }

    private static readonly Dictionary<Type, Type> mTables = new Dictionary<Type, Type>
    {
        { typeof(DirectValue), typeof(XmlItemDirect) },
        { typeof(TreasureValue), typeof(XmlItemTreasure) },
        { typeof(TreasureFragmentValue), typeof(XmlItemTreasureFragment) },
        { typeof(EquipValue), typeof(XmlItemArm) },
        { typeof(EquipFragmentValue), typeof(XmlItemFragment) },
        { typeof(EquipDressValue), typeof(XmlDress) },
        { typeof(HeroValue), typeof(XmlHero) },
        { typeof(ResourceValue), typeof(XmlResourceBaseCell) },
    };

    private static string Field(object row, string field)
    {
        FieldInfo info = row != null ? row.GetType().GetField(field) : null;
        object value = info != null ? info.GetValue(row) : null;
        return value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
    }
}
