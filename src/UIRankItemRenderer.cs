/*
 * Renders one ranking row for either a dungeon ranking (FubenOrderListVO) or a tower ranking
 * (TowerOrderVO). Start finds each widget by child path and wires the head icon to open the ranked
 * player's formation popup. CommitData fills the same layout for both kinds. The top three orders
 * get a numbered background, badge and coloured name; the rest get a plain background and a number
 * label. The hero head, quality frame, level and battle number follow. Only the progress block
 * differs: dungeons show stars and the furthest dungeon name, towers show the floor, each at its
 * own height.
 */
using System;

using UnityEngine;

using bbproto;

public class UIRankItemRenderer : UIItemRenderer{
	
	private UISprite background;
	private UISprite rankNumBg;
	private UISprite rankNum;
	private UILabel rankNumLabel;
	private UISprite headBorder;
	private UISprite headIcon;
	private UILabel level;
	private UILabel rankName;
	private UILabel fightNum;
	
	
	private UILabel progressLabel;
	private UILabel progressValueLabel;
	private UILabel progressDescLabel;
    private UISprite star;
	
	private GameObject progressInfo;
	
	
	protected override void Start(){
	
		
		background = UnityHelper.GetSprite(transform, "Background");
		rankNumBg = UnityHelper.GetSprite(transform, "RankNumBg");
		rankNum = UnityHelper.GetSprite(transform, "RankNumBg/RankNum");
		rankNumLabel = UnityHelper.GetLabel(transform, "RankNumLabel");
		headBorder = UnityHelper.GetSprite(transform, "Head/Border");
		headIcon = UnityHelper.GetSprite(transform, "Head/Icon");
		level = UnityHelper.GetLabel(transform, "UserInfo/Level/Label");
		rankName = UnityHelper.GetLabel(transform, "UserInfo/Name");
		fightNum = UnityHelper.GetLabel(transform, "UserInfo/FightNum/Label");
		progressLabel = UnityHelper.GetLabel(transform, "ProgressInfo/ProgressLabel");
		progressValueLabel = UnityHelper.GetLabel(transform, "ProgressInfo/ProgressLabel/Label");
		progressDescLabel = UnityHelper.GetLabel(transform, "ProgressInfo/ProgressDesc");
        star = UnityHelper.GetSprite(transform, "ProgressInfo/ProgressLabel/Label/Star");
		progressInfo = UnityHelper.GetObject(transform, "ProgressInfo");
		
		UIEventListener.Get(headIcon.gameObject).onClick = OnCheckUser;
		
		base.Start();
	}
	
	/// <summary>
	/// The user id is taken from whichever ranking type the row holds; any other data does nothing.
	/// </summary>
	private void OnCheckUser(GameObject go){
        if (mData is FubenOrderListVO) {
			CheckFormationPopup.Show(((FubenOrderListVO) mData).cuser_id);
        }
        else if (mData is TowerOrderVO)
        {
			CheckFormationPopup.Show(((TowerOrderVO) mData).cuser_id);
		}
	}
	
	protected override void CommitData(){
		if(mData != null){
			if(mData is FubenOrderListVO){
				FubenOrderListVO vo = (FubenOrderListVO) mData;

				// Orders up to 3 pick numbered sprites; for example, order 2 uses rank_item_bg2
				// and rank_num_2. Any order above 3 uses the plain background and prints the
				// number.
				if(vo.order>3){
					background.spriteName = "rank_item_bg";
					rankNumBg.gameObject.SetActive(false);
					rankNumLabel.gameObject.SetActive(true);
					rankNumLabel.text = vo.order.ToString();
				}else{
					background.spriteName = "rank_item_bg" + vo.order;
					rankNumBg.gameObject.SetActive(true);
					rankNumLabel.gameObject.SetActive(false);
					rankNum.spriteName = "rank_num_" + vo.order;
				}

				// Head icons and frames come from two different atlases, so each sprite is given
				// its atlas before its sprite name.
				GameObject go = AssetManager.LoadAtCommon("HeadIcon");
				GameObject goControls = AssetManager.LoadAtCommon("Controls");
				UIAtlas abs = go.GetComponent<UIAtlas>();
				UIAtlas absControls = goControls.GetComponent<UIAtlas>();
				
				XmlHero hero = XmlModel.Get<XmlHero>(vo.hero_id);
				
				headBorder.atlas = absControls;
				
				// The frame sprite name is built from the hero's quality; for example, quality 3
				// gives hero_frame_3.
				headBorder.spriteName = "hero_frame_" + hero.quality;
				headIcon.atlas = abs;
				headIcon.spriteName = hero.head_icon;
				
				level.text = vo.level.ToString();
				
				// Names of orders 1 to 3 get a colour tag prefix; every other order uses the
				// label's default colour.
				if(vo.order == 1){
					rankName.text = "[ff6600]" + vo.name;
				}else if(vo.order == 2){
					rankName.text = "[ff00ff]" + vo.name;
				}else if(vo.order == 3){
					rankName.text = "[00ffff]" + vo.name;
				}else{
					rankName.text = vo.name;
				}

				fightNum.text = vo.battle_num.ToString();
				
				progressLabel.text = "Progress:";
				progressValueLabel.text = vo.star.ToString()+" Stars";
				
				progressDescLabel.gameObject.SetActive(true);

				// max_fuben_id is looked up as a regular dungeon config to show the name of the
				// furthest dungeon reached.
				XmlDungeon xmlDungeon = XmlModel.Get<XmlDungeon>(vo.max_fuben_id);
				
				progressDescLabel.text = xmlDungeon.name;
				
				// The dungeon progress block sits at y -58 with the description shown. The tower
				// block sits lower, at -70, with the description hidden.
				progressInfo.transform.localPosition = new Vector3(220, -58, 0);
			}else if(mData is TowerOrderVO){
				TowerOrderVO vo = (TowerOrderVO) mData;
				
				if(vo.order > 3){
					background.spriteName = "rank_item_bg";
					rankNumBg.gameObject.SetActive(false);
					rankNumLabel.gameObject.SetActive(true);
					rankNumLabel.text = vo.order.ToString();
				}else{
					background.spriteName = "rank_item_bg" + vo.order;
					rankNumBg.gameObject.SetActive(true);
					rankNumLabel.gameObject.SetActive(false);
					rankNum.spriteName = "rank_num_" + vo.order;
				}
				
				GameObject go = AssetManager.LoadAtCommon("HeadIcon");
				GameObject goControls = AssetManager.LoadAtCommon("Controls");
				UIAtlas abs = go.GetComponent<UIAtlas>();
				UIAtlas absControls = goControls.GetComponent<UIAtlas>();
				
				XmlHero hero = XmlModel.Get<XmlHero>(vo.hero_id);
				
				headBorder.atlas = absControls;
				
				headBorder.spriteName = "hero_frame_" + hero.quality;
				headIcon.atlas = abs;
				headIcon.spriteName = hero.head_icon;
				
				level.text = vo.level.ToString();
				
				if(vo.order == 1){
					rankName.text = "[ff6600]" + vo.nickname;
				}else if(vo.order == 2){
					rankName.text = "[ff00ff]" + vo.nickname;
				}else if(vo.order == 3){
					rankName.text = "[00ffff]" + vo.nickname;
				}else{
					rankName.text = vo.nickname;
				}
				
				fightNum.text = vo.battle_num.ToString();
				
				progressLabel.text = "Progress:";
				progressValueLabel.text = vo.floor.ToString()+" Floor";
				
				progressDescLabel.gameObject.SetActive(false);
               // Tower progress is counted in floors, so the star icon is hidden.
               star.gameObject.SetActive(false);
				progressInfo.transform.localPosition = new Vector3(220, -70, 0);
			}
		}
	}
}
