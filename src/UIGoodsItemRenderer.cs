/*
 * Renders one reward or inventory entry and lends the same lookup to other screens. ToGoods turns
 * a ResourceValue whose ctype is not "resource" into its concrete value. Describe reads name,
 * icon, quality and description from the table matching that value's type, and CommitData paints
 * them. ShowItem reuses both to open the matching popup. A click on the row only reports
 * ITEM_CLICK with the raw Data.
 */
using BELVODOR.Common;
using UnityEngine;

/// <summary>
/// The icon of one goods value (or a ResourceValue, shown as what ToValue gives): icon, quality frame,
/// name ("Name") and amount. A click hands ITEM_CLICK with the value to eventHandler.
/// </summary>
public class UIGoodsItemRenderer : UIItemRenderer
{
    public static string ITEM_CLICK = "clickGoodsItem";

    public UISprite icon;
    public UISprite border;
    public UILabel num;

    /// <summary>
    /// Each get searches the children for "Name" again, so CommitData looks it up twice.
    /// </summary>
    public UILabel GoodName
    {
        get { return UnityHelper.GetLabel(transform, "Name"); }
    }

    protected override void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickGoods;
        base.Start();
    }

    protected override void CommitData()
    {
        // Describe sees the converted value, but a click still reports the unconverted mData.
        object value = ToGoods(mData);
        string name, head, info;
        int quality;
        int count = Describe(value, out name, out head, out quality, out info);
        icon.spriteName = head;
        border.spriteName = "item_frame_" + quality;
        GoodName.text = name;
        GoodName.color = ColorConfig.GetColor(quality);
        // An amount of 1 leaves the label empty, as do 0 and the kinds without an amount
        // (equipment, dress, heroes); 5 shows "5".
        num.text = count > 1 ? count.ToString() : string.Empty;
    }

    private void OnClickGoods(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler(ITEM_CLICK, mData);
        }
    }

    // Equipment opens EquipPopup, a hero HeroPopup, any other goods an Alert with its name and info.
    public static void ShowItem(object data)
    {
        object value = ToGoods(data);
        if (value is EquipValue)
        {
            // The type checks run after conversion, so a ResourceValue whose ToValue gives
            // equipment or a hero opens that popup.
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
            // A value matching no type keeps Describe's empty strings, so its alert is blank.
            Alert.Show(info, name);
        }
    }

    private static object ToGoods(object data)
    {
        ResourceValue resource = data as ResourceValue;
        // A ResourceValue with ctype "resource" stays as it is and is described from
        // XmlResourceBaseCell; any other ctype is converted.
        if (resource != null && resource.ctype != "resource")
        {
            return resource.ToValue();
        }
        return data;
    }

    // The name, icon, quality and description of a goods value from its table row; returns its
    // amount (1 for kinds without one).
    public static int Describe(object value, out string name, out string head, out int quality, out string info)
    {
        name = string.Empty;
        head = string.Empty;
        info = string.Empty;
        // These defaults hold when the type matches no branch or the table has no row: empty
        // texts, quality 0 (frame "item_frame_0") and count 1.
        quality = 0;
        int count = 1;
        if (value is DirectValue)
        {
            DirectValue temp = (DirectValue)value;
            XmlItemDirect xml = XmlModel.Get<XmlItemDirect>(temp.item_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                quality = xml.quality;
                info = xml.info;
            }
            // Stackable kinds take their count from num; EquipValue, EquipDressValue and HeroValue
            // keep 1.
            count = temp.num;
        }
        else if (value is TreasureValue)
        {
            TreasureValue temp = (TreasureValue)value;
            XmlItemTreasure xml = XmlModel.Get<XmlItemTreasure>(temp.item_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                quality = xml.quality;
                info = xml.info;
            }
            count = temp.num;
        }
        else if (value is TreasureFragmentValue)
        {
            TreasureFragmentValue temp = (TreasureFragmentValue)value;
            XmlItemTreasureFragment xml = XmlModel.Get<XmlItemTreasureFragment>(temp.item_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                quality = xml.quality;
                info = xml.info;
            }
            count = temp.num;
        }
        else if (value is EquipValue)
        {
            EquipValue temp = (EquipValue)value;
            XmlItemArm xml = XmlModel.Get<XmlItemArm>(temp.item_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                quality = xml.quality;
                info = xml.info;
            }
        }
        else if (value is EquipFragmentValue)
        {
            EquipFragmentValue temp = (EquipFragmentValue)value;
            XmlItemFragment xml = XmlModel.Get<XmlItemFragment>(temp.item_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                quality = xml.quality;
                info = xml.info;
            }
            count = temp.num;
        }
        else if (value is EquipDressValue)
        {
            EquipDressValue temp = (EquipDressValue)value;
            XmlDress xml = XmlModel.Get<XmlDress>(temp.item_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                // XmlDress keeps quality as text. An unparsable value gives 0, because TryParse
                // sets its output to 0 on failure.
                int.TryParse(xml.quality, out quality);
                info = xml.info;
            }
        }
        else if (value is HeroValue)
        {
            HeroValue temp = (HeroValue)value;
            XmlHero xml = XmlModel.Get<XmlHero>(temp.hero_id);
            if (xml != null)
            {
                name = xml.name;
                head = xml.head_icon;
                quality = xml.quality;
                info = xml.info;
            }
        }
        else if (value is ResourceValue)
        {
            ResourceValue temp = (ResourceValue)value;
            XmlResourceBaseCell xml = XmlModel.Get<XmlResourceBaseCell>(temp.id);
            if (xml != null)
            {
                name = xml.name;
                // Resources get no quality or info here, so they keep frame 0 and an empty
                // description.
                head = xml.head_icon;
            }
            count = temp.num;
        }
        return count;
    }
}
