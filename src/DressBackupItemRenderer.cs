/*
 * Shows one backup dress in a list: quality-based frame and border sprites, the icon, name, level,
 * qualification and quality, and two blocks of stats computed for the dress's level. Clicks are
 * passed up through eventHandler: the setup button sends "SetupDress" and the icon sends
 * "ShowDress", each with the row's data.
 */
using System;
using UnityEngine;

public class DressBackupItemRenderer : UIItemRenderer
{
    private UISprite mColor;
    private UISprite mBorder;
    private UISprite mIcon;
    private UILabel mName;
    private UILabel mLevel;
    private UILabel mQualification;
    private UILabel mQuality;
    private UILabel mAttribute1;
    private UILabel mAttribute2;
    private UIButton mSetup;
	
	protected override void Start()
	{
        mColor = UnityHelper.GetSprite(transform, "Item/Color");
        mBorder = UnityHelper.GetSprite(transform, "Item/Border");
        mIcon = UnityHelper.GetSprite(transform, "Item/Icon");
        mName = UnityHelper.GetLabel(transform, "Name");
        mLevel = UnityHelper.GetLabel(transform, "Level/Label");
        mQualification = UnityHelper.GetLabel(transform, "Qualification/Label");
        mQuality = UnityHelper.GetLabel(transform, "Quality/Label");
        mAttribute1 = UnityHelper.GetLabel(transform, "Attribute/Label1");
        mAttribute2 = UnityHelper.GetLabel(transform, "Attribute/Label2");
        mSetup = UnityHelper.GetButton(transform, "Setup");

        // Both handlers check eventHandler at click time, so a click before a handler is assigned
        // does nothing.
        EventDelegate.Add(mSetup.onClick, OnClickSetup);
        UIEventListener.Get(mIcon.gameObject).onClick = OnClickDress;
		
		base.Start();
	}

    protected override void CommitData()
    {
        // If the data is not an EquipDressValue, or its item_id has no dress config, every widget
        // is left as it was.
        EquipDressValue value = mData as EquipDressValue;
        if (value != null)
        {
            XmlDress xmlDress = XmlModel.Get<XmlDress>(value.item_id);
            if (xmlDress == null)
			{
				return;
			}

            // Frame sprite names are built by appending the quality number, so quality 3 picks
            // "frame_color_3" and "item_frame_3".
            mColor.spriteName = "frame_color_" + xmlDress.quality;
            mBorder.spriteName = "item_frame_" + xmlDress.quality;
            mIcon.spriteName = xmlDress.head_icon;
            mName.text = xmlDress.name;
            mName.color = ColorConfig.GetColor(xmlDress.quality);
            mLevel.text = value.level.ToString();
            mQualification.text = xmlDress.qualifications.ToString();
            mQuality.text = xmlDress.quality.ToString();
            mAttribute1.text = GetAttribute1(value);
            mAttribute2.text = GetAttribute2(value);
        }
    }

    /// <summary>
    /// Each stat is its base plus the parsed growth string times level, truncated to an int. For
    /// example, base_hp 100, grow_hp "12.5" and level 3 give 137. Stats that come to 0 are left
    /// out.
    /// </summary>
    private string GetAttribute1(EquipDressValue value)
    {
        XmlDress xmlDress = XmlModel.Get<XmlDress>(value.item_id);
        string text = string.Empty;
        if (xmlDress == null)
        {
            return text;
        }

        int hp = (int)(xmlDress.base_hp + float.Parse(xmlDress.grow_hp) * value.level);

        int attack = (int)(xmlDress.base_attack + float.Parse(xmlDress.grow_attack) * value.level);

        int DEF = (int)(xmlDress.base_physical_defend + float.Parse(xmlDress.grow_physical_defend) * value.level);
        if (hp != 0)
        {
            // Only the first stat has no newline prefix; each later one starts a new line.
            text = text + "HP: +" + hp;
        }

        if (attack != 0)
        {
            text = text + "\nAttack: +" + attack;
        }

        if (DEF != 0)
        {
            text = text + "\nDEF: +" + DEF;
        }

        return text;
    }

    /// <summary>
    /// Uses the same formula as GetAttribute1, applied to magic defence, final damage and final
    /// immunity, each omitted when it comes to 0.
    /// </summary>
    private string GetAttribute2(EquipDressValue value)
    {
        XmlDress xmlDress = XmlModel.Get<XmlDress>(value.item_id);
        string text = string.Empty;
        if (xmlDress == null)
        {
            return text;
        }

        int RES = (int)(xmlDress.base_magic_defend + float.Parse(xmlDress.grow_magic_defend) * value.level);

        int Final_DMG = (int)(xmlDress.base_final_damage + float.Parse(xmlDress.grow_final_damage) * value.level);

        int Final_ReDMG = (int)(xmlDress.base_final_immune + float.Parse(xmlDress.grow_final_immune) * value.level);
        if (RES != 0)
        {
            text = text + "RES: +" + RES;
        }

        if (Final_DMG != 0)
        {
            text = text + "\nFinal DMG: +" + Final_DMG ;
        }

        if (Final_ReDMG != 0)
        {
            text = text + "\nFinal ReDMG: +" + Final_ReDMG;
        }

        return text;
    }

    /// <summary>
    /// Setup and show clicks forward the same mData; the receiver tells them apart by the event
    /// type string.
    /// </summary>
    private void OnClickSetup()
    {
        if (eventHandler != null)
        {
            eventHandler("SetupDress", mData);
        }
    }

    private void OnClickDress(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler("ShowDress", mData);
        }
    }
}
