/*
 * Shows one equipment fragment stack from its XmlItemFragment row: icon, quality frame, coloured
 * name and the held/needed count. It forwards two taps to the owner's eventHandler. The combine
 * button sends the fragment value, and the icon sends a level-1 CopyEquipValue built from the
 * fragment's item_id.
 */
using UnityEngine;

// 装备碎片条目: icon, name and "num/need"; "ButtonComposite" asks the owner to combine them.
public class UIEquipFragmentItemRenderer : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "ButtonComposite").onClick, OnComposite);
        UIEventListener.Get(UnityHelper.GetObject(transform, "Item/Icon")).onClick = OnShowItem;
        base.Start();
    }

    private void OnComposite()
    {
        eventHandler("Frag_composite", mData);
    }

    // The owner shows the piece the fragments make: its XmlItemArm row has the fragment's id.
    private void OnShowItem(GameObject go)
    {
        AudioManager.PlayButtonSound();
        CopyEquipValue piece = new CopyEquipValue();
        piece.item_id = (mData as CopyEquipFragmentValue).item_id;
        piece.level = 1;
        eventHandler("Show_fragment_item", piece);
    }

    protected override void CommitData()
    {
        CopyEquipFragmentValue fragment = mData as CopyEquipFragmentValue;
        // There is no null check, so Data must be a CopyEquipFragmentValue whose item_id has a
        // table row by the time the row commits.
        XmlItemFragment xml = XmlModel.Get<XmlItemFragment>(fragment.item_id);
        UnityHelper.GetSprite(transform, "Item/Icon").spriteName = xml.head_icon;
        UnityHelper.GetSprite(transform, "Item/Border").spriteName = "item_frame_" + xml.quality;
        UILabel name = UnityHelper.GetLabel(transform, "Name");
        name.color = ColorConfig.GetColor(xml.quality);
        name.text = xml.name;
        // Reads like "3/10": the fragments held over need_part from the table.
        UnityHelper.GetLabel(transform, "Num").text = fragment.num + "/" + xml.need_part;
    }
}
