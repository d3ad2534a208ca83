/*
 * Renders one dragon boss in the reward list: the dragon's name in its quality colour, an icon
 * picked by the boss id, and one DragonBossLabel row per damage threshold. Each commit destroys
 * the previous rows, rebuilds them, and resizes the background and click collider to fit the row
 * count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class DragonBossBattleRewardItemRenderer : UIItemRenderer
{
	private UILabel mLblName;

    private UISprite mIcon;

    private UIGrid mGrid;

    private List<GameObject> mGameObj;

    private UISprite mBackground;

    private BoxCollider mBox;
	
	protected override void Start()
	{
		mLblName = UnityHelper.GetLabel(transform,"Label");

        mIcon = UnityHelper.GetSprite(mLblName, "Icon");

        mGrid = UnityHelper.Get<UIGrid>(transform, "Grid");

        mGameObj = new List<GameObject>();

        mBackground = UnityHelper.GetSprite(transform, "Background");

        mBox = gameObject.GetComponent<BoxCollider>();
		
		base.Start ();
	}

    protected override void CommitData()
    {
        base.CommitData();
        XmlBoss xmlHeb = (XmlBoss)mData;

        mLblName.text = XmlModel.Get<XmlHero>(xmlHeb.dragon_id).name;

        mLblName.color = ColorConfig.GetColor(XmlModel.Get<XmlHero>(xmlHeb.dragon_id).quality);

        mLblName.MakePixelPerfect();

        mIcon.spriteName = "head_longshen" + xmlHeb.id;

        mIcon.MakePixelPerfect();

        for (int i = 0; i < mGameObj.Count; i++)
        {
            UnityEngine.Object.Destroy(mGameObj[i].gameObject);
        }
        mGameObj.Clear();
        // damage_need and damage_lv are parallel '|' lists: the i-th need pairs with the i-th
        // "bid,id,num" reward string, and the two reach the row as "need" and "damger".
        string[] need = xmlHeb.damage_need.Split(new char[] { '|' });
        string[] item = xmlHeb.damage_lv.Split(new char[] { '|' });
        for (int i = 0; i < need.Length; i++)
        {
            ASObject obj = new ASObject();
              
            obj["need"] = (int.Parse(need[i]));

            obj["damger"] = item[i];

            GameObject resource = AssetManager.LoadAtModule("DragonBossLabel","DragonBossBattle");

            GameObject go = UnityEngine.Object.Instantiate(resource) as GameObject;
            go.transform.parent = mGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            DragonBossBattleLabelItemRenderer mItem = go.GetComponent<DragonBossBattleLabelItemRenderer>();
            
            mItem.Data = obj;

            mGameObj.Add(go);
        }

        mGrid.repositionNow = true;

        // Height grows by 80 per row from a base of 135, so three rows give 375.
        mBackground.height = 135 + need.Length * 80;

        mBox.size = new Vector3(mBackground.width, mBackground.height);

        // Centring the collider at minus half the height makes it span from the item's origin down
        // to the bottom of the background, for example 0 to -375 for three rows.
        mBox.center = new Vector3(0, -mBackground.height/2, 0);
    }
}
