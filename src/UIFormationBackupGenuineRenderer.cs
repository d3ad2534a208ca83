/*
 * Renders one genuine in the formation backup list: an animated icon from its own atlas, name,
 * level, aptitude sprite, a base attribute scaled by level, and the holder's name when equipped.
 * The Setup button raises SetupGenuine through eventHandler. Tapping the icon opens GenuineAlert,
 * and a "yes" answer there opens the strengthen screen for the same genuine.
 */
using System;
using UnityEngine;
/// <summary>
/// Formation back UI真气Render
/// </summary>
public class UIFormationBackupGenuineRenderer : UIItemRenderer
{
    public UISprite equipIcon;
    public UISprite equipBorder;
    public UISprite equipIconBg;
    public UILabel level;
    public UILabel equipName;
    public UILabel quality;
    public UILabel lineupTips;
    public UILabel attribute;

    public UISpriteAnimation genuineMC;
    public UISprite qualification;

    public void OnClickSetup()
    {
        if (eventHandler != null)
        {
            AudioManager.PlayButtonSound();
            eventHandler("SetupGenuine", mData);
        }
    }

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(equipIcon.gameObject).onClick = OnShowGenuine;
        EventDelegate.Add(UnityHelper.GetButton(transform, "Setup").onClick, OnClickSetup);
    }

    private void OnShowGenuine(GameObject go)
    {
        // Direct cast, so this assumes the bound data is a GenuineValue.
        GenuineValue value = (GenuineValue)mData;
        GenuineAlert.Show(value, OnStrengthen, "Upgrade", "Close", true, string.Empty);
    }

    private void OnStrengthen(string type, object data)
    {
        if (type == "yes")
        {
            GenuineStrengController.Show((GenuineValue)mData,null);
        }
    }

    /// <summary>
    /// Forwards updateBackupGenuine with the bound data only when e is 1.
    /// </summary>
    private void UpdateGenuine(uint e)
    {
        if (e == 1)
        {
            if (eventHandler != null)
            {
                eventHandler("updateBackupGenuine", mData);
            }
        }
    }

	/// <summary>
	/// Parses base_attrl as "key:base,key:step" and returns "+" followed by base + step * (level -
	/// 1). For example, "a:10,b:2" at level 5 gives +18. Empty input returns an empty string, and
	/// input without both parts throws.
	/// </summary>
	public static string SetBaseAttrl(string str,int level)
	{
		if (str == string.Empty)
			return string.Empty;
		string[] t = str.Split(',');
		string[] t1 = t[0].Split(':');
		string[] t2 = t[1].Split(':');
		int att = int.Parse(t1[1]) + int.Parse(t2[1])*(level - 1);
		return "+" + att;
	}

    protected override void CommitData()
    {
        GenuineValue value = (GenuineValue)mData;
        if (value != null)
        {
            // Paused before namePrefix changes and played again afterwards, so the animation
            // restarts on the new frames.
            genuineMC.Pause();

            XmlZhenqi armItemData = XmlModel.Get<XmlZhenqi>(value.item_id);
            if (armItemData != null)
            {
                // Each genuine loads its own atlas from the UI effects path, and the still frame
                // is head_icon with "_1" appended.
                string br = AssetURI.GetUIEffectsPath(armItemData.head_icon);
                UIAtlas equipAtlas = AssetManager.Load<UIAtlas>(br);
                equipIcon.atlas = equipAtlas;
                equipIcon.spriteName = armItemData.head_icon + "_1";
                equipIcon.MakePixelPerfect();
                    
                genuineMC.namePrefix = armItemData.head_icon;
                genuineMC.Play();

                quality.text = armItemData.quality.ToString();
                equipName.color = ColorConfig.GetColor(armItemData.quality);
                equipName.text = armItemData.name;
                level.text = value.level.ToString();
				qualification.spriteName = "qualification_" + armItemData.qualifications;
				qualification.MakePixelPerfect();
				attribute.text = armItemData.minor_display + SetBaseAttrl(armItemData.base_attrl, value.level);

                // Same wearer tip as the equipment renderer: shown for hpos > 0, and the text is
                // kept if no hero is found.
                if (value.hpos > 0)
                {
                    GlobalModel model = ModelManager.GetModel<GlobalModel>();
                    HeroValue hero = model.GetHeroByHPos(value.hpos);
                    if (hero != null)
                    {
                        lineupTips.text = "@" + hero.hero_name;
                    }
                    lineupTips.gameObject.SetActive(true);
                }
                else
                    lineupTips.gameObject.SetActive(false);
            }
        }
    }
}
