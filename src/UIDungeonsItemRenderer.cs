/*
 * Renders one dungeon card and handles its clicks for three kinds of data: elite
 * (FubenEliteListVO), regular (FubenDungeonListVO) and anything else, which is treated as activity
 * (FubenActivityListVO). CommitData looks up the matching XML config by id and sets the cover art,
 * name plate, stars, passed mark, red dot and entry texts; locked entries get the cover_image0
 * texture. OnClick and OnAddCount send a per-kind event name to eventHandler. Activity clicks are
 * refused below the config's opening level. The elite branch searches DungeonModel's regular
 * dungeon list to build its unlock condition.
 */
using UnityEngine;

using bbproto;

public class UIDungeonsItemRenderer : UIItemRenderer{
	
	/// <summary>
	/// UI
	/// </summary>
	public UITexture dungeonBackground;
	public UILabel dungeonName;
    public UISprite nameBackground;
	public UISprite pass;
	public GameObject star;
    public UILabel hasStars;
    public UILabel allStars;

    public UILabel enterCondition;
	public UILabel strength;
	public UILabel surplusCount;
	public UILabel dungeonDesc;
	public UILabel limitEnter;
	public UIButton addActivityCount;
    public UISprite redPoint;



    private int tweenDelayOffset = 0;

    private DungeonModel mModel;

	// Use this for initialization
	protected override void Start () {
		
		EventDelegate.Add(addActivityCount.onClick, OnAddCount);

        mModel = ModelManager.GetModel<DungeonModel>();
		base.Start();
	}


    /// <summary>
    /// Activity entries below open_lv show a level notice and send no event. Elite and regular
    /// entries always send an event when a handler is set.
    /// </summary>
    private void OnClick()
    {
        
		if(eventHandler != null){
			
			if(mData is FubenEliteListVO){
				FubenEliteListVO vo = (FubenEliteListVO) mData;
				
				eventHandler("EliteDungeon", vo);
			}else if(mData is FubenDungeonListVO){
				FubenDungeonListVO vo = (FubenDungeonListVO) mData;
				
				eventHandler("GeneralDungeon", vo);
			}else{
				// Any data that is neither elite nor regular is cast to the activity type, so any
				// other type throws here.
				FubenActivityListVO vo = (FubenActivityListVO) mData;
				
				XmlActivityDungeon xmlActivityDungeon = XmlModel.Get<XmlActivityDungeon>(vo.dungeon_id);
				if(GlobalModel.GetUser().level<xmlActivityDungeon.open_lv)
				{
					LabelAlert.Show("Need"+xmlActivityDungeon.open_lv+ "Open for Lv.");

					return;
				}
				
				eventHandler ("ActivityDungeon", vo);
			}
		}
	}

	/// <summary>
	/// Buying more activity attempts is refused while vo.proc is above zero. Only at zero or below
	/// is the dungeon id sent as ActivityPreBuyType.
	/// </summary>
	private void OnAddCount(){
		if(mData is FubenActivityListVO){
			FubenActivityListVO vo = (FubenActivityListVO)mData;
				
			if(vo.proc>0){
                    Alert.Show("Please use remaining attempts before buying again.！", string.Empty, 1u,null ,null);
                    return;
                }
			eventHandler("ActivityPreBuyType", vo.dungeon_id );
		}
	}
	
	protected override void CommitData(){
		if(mData != null){
			if(mData is FubenEliteListVO){
				FubenEliteListVO vo = (FubenEliteListVO) mData;

				XmlEliteDungeon elite = XmlModel.Get<XmlEliteDungeon>(vo.elite_id);
                nameBackground.spriteName = "purple_namebg";
                pass.gameObject.SetActive(false);
                star.gameObject.SetActive(false);
              

                // An open elite shows its own cover. A closed elite gets the shared locked cover,
                // and its unlock condition is written into enterCondition.
                if (vo.is_open == 1)  //是否开放
                {
							enterCondition.gameObject.SetActive(false);
							dungeonBackground.mainTexture = AssetManager.Load<Texture>(AssetURI.GetDungeonMapPath(elite.cover_image));
							dungeonBackground.MakePixelPerfect();
                    
                }
                else
                {
							enterCondition.gameObject.SetActive(false);
                    // The elite depends on the regular dungeon whose id is open_mission_id minus
                    // 1; for example, 1005 looks for dungeon 1004. If that dungeon is passed, the
                    // text names the elite in before_eliteid; otherwise it names that regular
                    // dungeon. If no dungeon in the list matches, the text is left unchanged.
                    if (elite.open_mission_id > 0)
                    {
                        foreach (FubenDungeonListVO dungeonVO in mModel.mGeneralDungeonList)//遍历普通副本列表
                        {
                            if (dungeonVO.dungeon_id == elite.open_mission_id - 1)
                            {
                                if (mModel.isNormalDungeonPass(dungeonVO.npc_info))//攻打完了普通副本
                                {
                                   XmlEliteDungeon preElite = XmlModel.Get<XmlEliteDungeon>(elite.before_eliteid);
                                   if (preElite != null)
                                   {
												enterCondition.text = "Opening Conditions：Clear" + preElite.name;
                                   }
                                }
                                else
                                {
                                    XmlDungeon xmlDungeon = XmlModel.Get<XmlDungeon>(elite.open_mission_id - 1);
											enterCondition.text = "Opening Conditions：Clear" + xmlDungeon.name;
                                }
                               
                                    break;
                            
                            }

                        }
                    }
                    else
                    {
                       
								// An open_mission_id of 0 or less gets the "not available" text.
								enterCondition.text = "This dungeon is not available！";
                    }
                   
					
					
							dungeonBackground.mainTexture = AssetManager.Load<Texture>(AssetURI.GetDungeonMapPath("cover_image0"));
							dungeonBackground.MakePixelPerfect();

                }
                strength.gameObject.SetActive(false);
                surplusCount.gameObject.SetActive(false);
                dungeonDesc.gameObject.SetActive(false);
                limitEnter.gameObject.SetActive(false);
                redPoint.gameObject.SetActive(false);

                dungeonName.text = elite.name;

			}else if(mData is FubenDungeonListVO){
				FubenDungeonListVO vo = (FubenDungeonListVO) mData;

				XmlDungeon xmlDungeon = XmlModel.Get<XmlDungeon>(vo.dungeon_id);

                nameBackground.spriteName = "blue_namebg";

                star.gameObject.SetActive(true);

                hasStars.text = vo.cur_star.ToString();
                allStars.text = "/" + vo.all_stars.ToString();
                // A total of zero stars hides the star counter, even though its labels were filled
                // above.
                if (vo.all_stars == 0)
                {
                    star.gameObject.SetActive(false);
                }
                // A regular dungeon counts as open only with the open flag set and the player's
                // level at or above level_limit1. Otherwise it shows the locked cover and the
                // passed mark is hidden.
                if (vo.is_open == 1 && GlobalModel.GetUser().level >= xmlDungeon.level_limit1)
                {
                    DungeonNpcArmyInfoVO[] armyVo = vo.npc_info;
                    // Without NPC info, the passed mark and enterCondition keep whatever state
                    // they had before.
                    if (armyVo != null)
                    {
                        pass.gameObject.SetActive(mModel.isNormalDungeonPass(armyVo));
                        enterCondition.gameObject.SetActive(false);
                    }


						dungeonBackground.mainTexture = AssetManager.Load<Texture>(AssetURI.GetDungeonMapPath(xmlDungeon.mission_cover_image));
						dungeonBackground.MakePixelPerfect();
                    
                }
                else
                {
							enterCondition.gameObject.SetActive(false);
                    
                    pass.gameObject.SetActive(false);
					
							dungeonBackground.mainTexture = AssetManager.Load<Texture>(AssetURI.GetDungeonMapPath("cover_image0"));
							dungeonBackground.MakePixelPerfect();
               
                }

                strength.gameObject.SetActive(false);
                surplusCount.gameObject.SetActive(false);
                dungeonDesc.gameObject.SetActive(false);
                limitEnter.gameObject.SetActive(false);
                // The red dot shows only when isRedPoint is exactly 1.
                if (vo.isRedPoint==1)
                {
                    redPoint.gameObject.SetActive(true);
                }
                else
                {
                    redPoint.gameObject.SetActive(false);
                }

                dungeonName.text = xmlDungeon.name;
			}else{
				FubenActivityListVO vo = (FubenActivityListVO) mData;
				
				XmlActivityDungeon xmlActivityDungeon = XmlModel.Get<XmlActivityDungeon>(vo.dungeon_id);
				// Below open_lv, the locked cover and a level notice replace the
				// remaining-attempts count.
				if(GlobalModel.GetUser().level < xmlActivityDungeon.open_lv)
                {

						dungeonBackground.mainTexture = AssetManager.Load<Texture>(AssetURI.GetDungeonMapPath("cover_image0"));
						dungeonBackground.MakePixelPerfect();
                    surplusCount.gameObject.SetActive(false);
							enterCondition.gameObject.SetActive(true);
							enterCondition.text = "Need"+xmlActivityDungeon.open_lv+"Open for Lv.";
                }
                else
                {
						dungeonBackground.mainTexture = AssetManager.Load<Texture>(AssetURI.GetDungeonMapPath(xmlActivityDungeon.cover_image));
						dungeonBackground.MakePixelPerfect();
                    surplusCount.gameObject.SetActive(true);
                    surplusCount.text = "Today’s remaining：" + vo.proc;
							enterCondition.gameObject.SetActive(false);
                    

                }

                nameBackground.spriteName = "blue_namebg";

                pass.gameObject.SetActive(false);

                
                star.gameObject.SetActive(false);
                // Only activity dungeon 250003 shows the strength line. It reports how many of
                // direct item 12086 the player holds, or 0 when GetDirectByID returns null.
                if (vo.dungeon_id == 250003)
                {
                    strength.gameObject.SetActive(true);
                    GlobalModel gm = ModelManager.GetModel<GlobalModel>();
                    DirectValue direc = gm.GetDirectByID(12086);
                    if (direc != null)
                    {
                        // The bracketed hex codes are NGUI colour tags that switch the label
                        // colour partway through the text.
                        strength.text = "[00ff00]Can use[ff00ff] Money Order [00ff00]Forced Dating(own:" + direc.num + ")";
                    }
                    else
                    {
                        strength.text = "[00ff00]Can use[ff00ff] Money Order [00ff00]Forced Dating(own:0)";
                    }
                }
                else
                {
                    strength.gameObject.SetActive(false);
                }
                dungeonDesc.gameObject.SetActive(false);
                limitEnter.gameObject.SetActive(false);
                redPoint.gameObject.SetActive(false);
                dungeonName.text = xmlActivityDungeon.name;
			}
		}
	}
}
