using UnityEngine;

/// <summary>
/// List entry for a stack of equipment fragments: icon, name and "num/need"; "ButtonComposite"
/// asks the owner to combine them ("Frag_composite").
/// </summary>
public class UIEquipFragmentItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "ButtonComposite").onClick, () => eventHandler("Frag_composite", mData));
        base.Start();
    }

    protected override void CommitData()
    {
        CopyEquipFragmentValue fragment = mData as CopyEquipFragmentValue;
        XmlItemFragment xml = XmlModel.Get<XmlItemFragment>(fragment.item_id);
        UnityHelper.GetSprite(transform, "Item/Icon").spriteName = xml.head_icon;
        UnityHelper.GetSprite(transform, "Item/Border").spriteName = "item_frame_" + xml.quality;
        UILabel name = UnityHelper.GetLabel(transform, "Name");
        name.color = ColorConfig.GetColor(xml.quality);
        name.text = xml.name;
        UnityHelper.GetLabel(transform, "Num").text = fragment.num + "/" + xml.need_part;
    }
}
