/*
 * Draws one row of today's battle list from a FightingBattleVO: a goods icon, level, name, round
 * time and a win or lose sprite. Clicking the row's button asks ReportModel for that battle's
 * report by key.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingInfoItemRenderer : UIItemRenderer
{
	private UIGoodsItemRenderer mItemRender;
	private UILabel mLevel;
	private UILabel mName;
	private UILabel mRound;
	private UISprite mResults;
	private UIButton mButton;
	
	protected override void Start()
	{
		// The icon is a GoodsItemRenderer prefab added as a child at a fixed offset, with its own
		// name label hidden so only this row's labels show text.
		GameObject go = AssetManager.LoadAtControls("GoodsItemRenderer");
		GameObject goGO = Instantiate(go) as GameObject;
		goGO.transform.parent = gameObject.transform;
		goGO.transform.localPosition = new Vector3(-222, -80, 0);
		goGO.transform.localScale = Vector3.one;
		
		mItemRender = goGO.GetComponent<UIGoodsItemRenderer>();
		UILabel label = UnityHelper.GetLabel(mItemRender, "Name");
		label.gameObject.SetActive(false);
		
		Transform player = UnityHelper.Get<Transform>(transform, "Player");
		mLevel = UnityHelper.Get<UILabel>(player, "LabelLevel");
		mName = UnityHelper.Get<UILabel>(player, "Name");
		mRound = UnityHelper.Get<UILabel>(player, "Match");
		mResults = UnityHelper.Get<UISprite>(transform, "Results");
		
		mButton = UnityHelper.Get<UIButton>(transform, "Button");
		EventDelegate.Add(mButton.onClick, OnClickButton);
		
		base.Start();
	}
	
	private void OnClickButton()
	{
		AudioManager.PlayButtonSound();
		ReportModel model = ModelManager.GetModel<ReportModel>();
		FightingBattleVO fightingBattleVO = mData as FightingBattleVO;
		model.DoReport(fightingBattleVO.key);
	}
		
	protected override void CommitData()
	{
		// Icon, level and name come from the current user rather than the battle, so every row
		// shows the same player; only the time and result vary.
		UserValue userValue = GlobalModel.GetUser();
		FightingBattleVO fightingBattleVO = mData as FightingBattleVO;
		ResourceValue rv = new ResourceValue();
		rv.id = userValue.hero_id;
		rv.ctype = "hero";
		mItemRender.Data = rv.ToValue();		
		mLevel.text = userValue.level.ToString();
		mLevel.MakePixelPerfect();
		mName.text = userValue.nickname;
		mName.MakePixelPerfect();
		// A time of 14 shows as "14:00".
		mRound.text = fightingBattleVO.time + ":00";
		mRound.MakePixelPerfect();
		// Only win equal to 1 counts as a win; any other value shows the lose sprite.
		if (fightingBattleVO.win == 1)
		{	
			mResults.spriteName = "win";
		}
		else
		{
			mResults.spriteName = "lose";
		}
		mResults.MakePixelPerfect();
	}
}
