/*
 * Renders one backup hero in the formation list: head icon, quality frame and background, stars,
 * awaken level, name, level and aptitude. The Lineup button raises LineupHero and tapping the head
 * raises CheckHero, both through eventHandler with the bound HeroValue. Nothing is drawn when the
 * data is not a HeroValue or its hero config is missing.
 */
using UnityEngine;

public class UIFormationBackupHeroRenderer : UIItemRenderer {
    public UISprite headIcon;
    public UISprite headBorder;
    public UISprite headIconBg;
    public UILabel awakeLevel;
    public UILabel level;
    public UILabel heroName;
    public UILabel qualification;
    public UIButton lineup;
    public GameObject[] stars;

    protected override void Start() {
        base.Start();
        EventDelegate.Add(lineup.onClick, OnClickLineup);
        UIEventListener.Get(headBorder.gameObject).onClick = OnClickHead;
    }

    private void OnClickLineup() {
        if(eventHandler != null) {
            AudioManager.PlayButtonSound();
            eventHandler("LineupHero", mData);
        }
    }

    /// <summary>
    /// Unlike OnClickLineup, this plays no button sound.
    /// </summary>
    private void OnClickHead(GameObject go) {
        if(eventHandler != null) {
            eventHandler("CheckHero", mData);
        }
    }

    protected override void CommitData() {
        HeroValue value = mData as HeroValue;
        if(value != null) {
            XmlHero heroData = XmlModel.Get<XmlHero>(value.hero_id);
            if(heroData != null) {
                GameObject commonAtlasGO = AssetManager.LoadAtCommon("HeadIcon");
                GameObject commonControlsGO = AssetManager.LoadAtCommon("Controls");
                UIAtlas heroAtlas = commonAtlasGO.GetComponent<UIAtlas>();
                UIAtlas controlsAtlas = commonControlsGO.GetComponent<UIAtlas>();
                
                headIcon.atlas = heroAtlas;
                headIcon.spriteName = heroData.head_icon;
                headBorder.atlas = controlsAtlas;
                // Sprite names embed the quality; for example, quality 4 gives hero_frame_4 and
                // frame_color_4.
                headBorder.spriteName = "hero_frame_" + heroData.quality;
                headIconBg.atlas = controlsAtlas;
                headIconBg.spriteName = "frame_color_" + heroData.quality;
                // Lights stars up to the quality count; for example, quality 3 lights the first
                // three and hides the rest.
                for(int i = 0; i < stars.Length; i++) {
                    stars[i].SetActive(i < heroData.quality);
                }
                // The awaken label is hidden at relive level 0, though its text is still set.
                awakeLevel.gameObject.SetActive(value.relive_level > 0);
                awakeLevel.text = "+ " + value.relive_level;
                heroName.color = ColorConfig.GetColor(heroData.quality);
                heroName.text = value.hero_name;
                level.text = "LV. " + value.hero_level;
                qualification.text = "Aptitude: " + heroData.qualifications;
            }
        }
    }
}
