/*
 * Renders one hero in a sell list with a selection checkbox. CommitData draws the head, race,
 * stars, name, aptitude, relive level and sell price from the hero config and from the hero inside
 * HeroCheckValue. Toggling the checkbox writes the choice back to isSelected and reports "Change"
 * through eventHandler. Tapping the head opens the hero popup.
 */
using UnityEngine;

public class UIHeroSellItemRenderer : UIItemRenderer
{
	private UISprite mHeadColor;
	private UISprite mHeadFrame;
	private UISprite mHeadIcon;
	private UILabel mReliveLevel;
	private UISprite mRace;

	private UILabel mName;
	private UILabel mQualification;
	private UILabel mSellPrice;

	private UIToggle mCheckBox;
	
	private UISprite[] mStars;
	
	protected override void Start()
	{
		mHeadColor = UnityHelper.GetSprite(transform , "Head/Color");
		mHeadFrame = UnityHelper.Get<UISprite>(transform , "Head/Border");
		mHeadIcon = UnityHelper.Get<UISprite>(transform , "Head/Icon");
		mRace = UnityHelper.GetSprite(transform , "Race");
		mReliveLevel = UnityHelper.Get<UILabel>(transform , "Head/ReliveLevel");
		
		mName = UnityHelper.Get<UILabel>(transform , "Name");
		mQualification = UnityHelper.Get<UILabel>(transform , "Qualification/Label");
		mSellPrice = UnityHelper.Get<UILabel>(transform , "SilverCoin/Label");
		
		mCheckBox = UnityHelper.Get<UIToggle>(transform , "CheckBox");

		GameObject quality = UnityHelper.GetObject(transform, "Quality");
		mStars = quality.GetComponentsInChildren<UISprite>();
		EventDelegate.Add(mCheckBox.onChange, OnChange);

		UIEventListener.Get(mHeadIcon.gameObject).onClick = OnClickHero;

		base.Start();
	}

	void OnClickHero(GameObject go)
	{
		HeroCheckValue vo = mData as HeroCheckValue;
		HeroPopup.Show(vo.hero, "Back", null, HeroPopup.Type.Owner, null, null);
	}

	void OnChange()
	{
		HeroCheckValue vo = (HeroCheckValue)mData;
		if (vo != null)
		{
			// The toggle state is stored on the data before listeners are told, so a handler
			// reading isSelected sees the new value.
			vo.isSelected = mCheckBox.value;
		}
		
		if (eventHandler != null)
		{
			eventHandler.Invoke("Change", mData);
		}
	}
	
	protected override void CommitData()
	{
		HeroCheckValue vo = mData as HeroCheckValue;
		if (vo != null)
		{
			XmlHero xmlHero = XmlModel.Get<XmlHero>(vo.hero.hero_id);
			GameObject headAtlas = AssetManager.LoadAtCommon("HeadIcon");
			UIAtlas atlas = headAtlas.GetComponent<UIAtlas>();;
			
			string heroName = xmlHero.name;
			
			// A non-empty custom hero_name replaces the config name, and whichever name is used is
			// then wrapped in the quality colour.
			if (vo.hero.hero_name != null && vo.hero.hero_name != string.Empty)
			{
				heroName = vo.hero.hero_name;
			}
			
			heroName = ColorConfig.FormatText(heroName, ColorConfig.GetColorStr(xmlHero.quality));
			
			mHeadColor.spriteName = "frame_color_" + xmlHero.quality;
			mHeadFrame.spriteName = "hero_frame_" + xmlHero.quality;
			mHeadIcon.atlas = atlas;
			mHeadIcon.spriteName = xmlHero.head_icon;
			mRace.spriteName = "race_" + xmlHero.race;
			mName.text = "[ffffff]Lv." + vo.hero.hero_level + "[-] " + heroName;
			mQualification.text = "Aptitude: " + xmlHero.qualifications;
			mReliveLevel.text = "+" + vo.hero.relive_level;
			// The relive label is shown only when relive_level is above 0.
			mReliveLevel.gameObject.SetActive(vo.hero.relive_level > 0);
			mSellPrice.text = xmlHero.sell_num.ToString();
			
			mCheckBox.value = vo.isSelected;
			
			// The first quality stars are shown and the rest hidden; for example, quality 3 shows
			// stars 0, 1 and 2.
			for (int i = 0; i < mStars.Length; i++)
			{
                mStars[i].gameObject.SetActive(i < xmlHero.quality);
			}
		}
	}
}
