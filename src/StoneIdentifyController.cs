/*
 * Drives a two-part stone screen: the top part appraises one stone and the bottom part smelts
 * three stones of one chosen quality. Start lays out and wires the widgets, subscribes to
 * StoneModel's IdentifySucceed and SmeltSucceed notices, and then calls CheckDefault, which needs
 * both models already fetched. Clicks send requests through StoneModel, and the notices route the
 * results back into SetIdentifyItem and ChangeSmeltQuality. Both parts share one list popup and
 * one quality popup; mItemType and mQualityType record which part opened them, so the returned
 * choice lands in the right place.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StoneIdentifyController : UIScriptBehaviour 
{
	private UIStoneIconRender mIdentifyItem;                // 鉴定的物品
	private UILabel mStoneAttribute;                        // 玉石属性
	private UILabel mPerfectPrice;                          // 完美鉴定的价格
	private UILabel mNumber;                                // 鉴定中的玉石数目
	private UILabel mQuality1;                              // 鉴定品阶
	private UILabel mBookNumber;                            // 鉴定书数量
	private UIToggle mPerfect;                              // 完美鉴定
	private GameObject mAttribute;                          // 分析后的属性容器
	private GameObject mIdentifyTips1;                      // 鉴定中的提示
	private GameObject mIdentifyTips2;                      // 分析后的提示
	private UIStoneFilterPopup mFilterPopup;                // 品阶选择窗口
	private UIStoneListPopup mListPopup;                    // 玉石列表窗口
	private UIStoneIconRender mSmeltItem1;                  // 炼化的玉石1
	private UIStoneIconRender mSmeltItem2;                  // 炼化的玉石2
	private UIStoneIconRender mSmeltItem3;                  // 炼化的玉石3
	private UILabel mStoneAttribute1;                       // 炼化的玉石1属性
	private UILabel mStoneAttribute2;                       // 炼化的玉石2属性
	private UILabel mStoneAttribute3;                       // 炼化的玉石3属性
	private UILabel mSmeltTips;                             // 炼化提示
	private UILabel mQuality2;                              // 炼化品阶
	/// <summary>
	/// Qualities are 1-based, and only 1 to 5 have labels; the quality popup is given them minus
	/// one.
	/// </summary>
	private int mSelectQuality1 = 1;                        // 选中的鉴定品阶
	private int mSelectQuality2 = 1;                        // 选中的炼化品阶
	/// <summary>
	/// Each smelt effect object is appended here; the effects destroy themselves when they finish.
	/// </summary>
	private List<GameObject> mAnimations; //特效动画
	
	/// <summary>
	/// Target of the next list pick: 0 is the appraisal slot and 1 to 3 are the smelt slots.
	/// ShowListPopup sets it.
	/// </summary>
	private int mItemType = 0;                              // 装备物品类型
	/// <summary>
	/// Records which part opened the shared quality popup: 1 for appraisal, 2 for smelting.
	/// </summary>
	private int mQualityType = 0;                           // 装备品阶类型
	/// <summary>
	/// Cursor that OnClickAutoPut1 advances so repeated clicks cycle through the candidates; it
	/// resets to 0 when the slot empties or a stone is picked by hand.
	/// </summary>
	private int mAutoIndex = 0;                             // 自动添加玉石的下标
	/// <summary>
	/// Guards OnClickSmelt while the three effects play; the last effect's finish callback clears
	/// it.
	/// </summary>
	private bool mIsSmelting = false;                       // 是否正在炼化
	
	private StoneModel mModel;                              // 数据模型
	private GlobalModel mGlobalModel;                       // global数据模型
	
	protected override void Start () 
	{
        GameObject topObj = UnityHelper.GetObject(transform, "Top");
        GameObject bottomObj = UnityHelper.GetObject(transform, "Bottom");
        // Tall screens shift both panels down in proportion to the extra height. For example,
        // RealHeight 1136 gives Top y = -160 - 176*0.3409 ≈ -220 and Bottom y = -490 - 176*0.625 =
        // -600. Heights 950 to 959 give a small negative offset, so the panels sit slightly above
        // -160 and -490.
        if (Config.RealHeight >= 950)
        {
            Vector3 vce = new Vector3();
            vce.y = -160f - (Config.RealHeight - 960f) * 0.3409f;
            topObj.transform.localPosition = vce;
            vce.y = -490f - (Config.RealHeight - 960f) * 0.625f;
            bottomObj.transform.localPosition = vce;
        }
        else
        {
            // Shorter screens use fixed positions and shrink both panels to 80 percent.
            Vector3 scale = new Vector3(0.8f, 0.8f, 1f);
            Vector3 vce = new Vector3();
            vce.y = -157f;
            topObj.transform.localPosition = vce;
            topObj.transform.localScale = scale;
            vce.y = -450f;
            bottomObj.transform.localPosition = vce;
            bottomObj.transform.localScale = scale;
        }
        

        GameObject go = UnityHelper.GetObject(topObj, "Item");
		mIdentifyItem = UnityHelper.Get<UIStoneIconRender>(go, "IconRender");
		UIEventListener.Get(go).onClick = OnClickIdentifyItem;
       
        mAttribute = UnityHelper.GetObject(topObj, "Attribute");
		mIdentifyTips1 = UnityHelper.GetObject(topObj, "Tips");
		
		mStoneAttribute = UnityHelper.GetLabel(mAttribute, "Label");
		mIdentifyTips2 = UnityHelper.GetObject(mAttribute, "Tips");
		
		mPerfect = UnityHelper.Get<UIToggle>(topObj, "Perfect");
		EventDelegate.Add(mPerfect.onChange, OnChangePerfect);
		
		mPerfectPrice = UnityHelper.GetLabel(mPerfect, "Price");
		mNumber = UnityHelper.GetLabel(topObj, "Number");
		mBookNumber = UnityHelper.GetLabel(topObj, "BookNumber");
		UIButton identify = UnityHelper.GetButton(topObj, "Identify");
		UIButton autoPut = UnityHelper.GetButton(topObj, "AutoPut");
		UIButton quality = UnityHelper.GetButton(topObj, "Quality");
		mQuality1 = UnityHelper.GetLabel(quality, "Label");
		
		EventDelegate.Add(identify.onClick, OnClickIdentify);
		EventDelegate.Add(autoPut.onClick, OnClickAutoPut1);
		EventDelegate.Add(quality.onClick, OnClickQuality1);
		
		GameObject item1 = UnityHelper.GetObject(bottomObj, "Item1");
		mSmeltItem1 = UnityHelper.Get<UIStoneIconRender>(item1, "IconRender");
		mStoneAttribute1 = UnityHelper.GetLabel(item1, "Label");
		UIEventListener.Get(item1).onClick = OnClickSmeltItem;
		
		GameObject item2 = UnityHelper.GetObject(bottomObj, "Item2");
		mSmeltItem2 = UnityHelper.Get<UIStoneIconRender>(item2, "IconRender");
		mStoneAttribute2 = UnityHelper.GetLabel(item2, "Label");
		UIEventListener.Get(item2).onClick = OnClickSmeltItem;
		
		GameObject item3 = UnityHelper.GetObject(bottomObj, "Item3");
		mSmeltItem3 = UnityHelper.Get<UIStoneIconRender>(item3, "IconRender");
		mStoneAttribute3 = UnityHelper.GetLabel(item3, "Label");
		UIEventListener.Get(item3).onClick = OnClickSmeltItem;
		
		mSmeltTips = UnityHelper.GetLabel(bottomObj, "Tips");
		UIButton smelt = UnityHelper.GetButton(bottomObj, "Smelt");
		UIButton autoSmelt = UnityHelper.GetButton(bottomObj, "AutoPut");
		UIButton quality2 = UnityHelper.GetButton(bottomObj, "Quality");
		mQuality2 = UnityHelper.GetLabel(quality2, "Label");
		
		EventDelegate.Add(smelt.onClick, OnClickSmelt);
		EventDelegate.Add(autoSmelt.onClick, OnClickAutoPut2);
		EventDelegate.Add(quality2.onClick, OnClickQuality2);
		
		// OnDestroy removes these observers. Both models must be set before CheckDefault runs,
		// because it reads both.
		mModel = ModelManager.GetModel<StoneModel>();
		mModel.AddObserver("IdentifySucceed", OnIdentifySucceed);
		mModel.AddObserver("SmeltSucceed", OnSmeltSucceed);
		
		mGlobalModel = ModelManager.GetModel<GlobalModel>();
		
		CheckDefault();
		
		base.Start ();
	}
	
	private void OnDestroy()
	{
		// Unsubscribes the two notices added in Start; mModel stays null if Start never ran, so
		// the check skips the removal.
		if (mModel != null)
		{
			mModel.RemoveObserver("IdentifySucceed", OnIdentifySucceed);
			mModel.RemoveObserver("SmeltSucceed", OnSmeltSucceed);
			mModel = null;
		}
	}
	
	// 获取品阶字符串
	private string GetQualityString(int quality)
	{
		// Maps 1 to 5 to display labels; any other value yields an empty string.
		switch (quality)
		{
		case 1:
            return "Level 1";
		case 2:
            return "Level 2";
		case 3:
            return "Level 3";
		case 4:
            return "Level 4";
		case 5:
            return "Level 5";
		}
		return string.Empty;
	}
	
	private string GetMaxString(int type, string maxArgs)
	{
		// maxArgs holds '|'-separated "type,value" entries, and the first entry whose type equals
		// the argument supplies its value. For example, "3,100|5,20" with type 5 returns "20".
		// Entries with fewer than two fields are skipped, no match returns an empty string, and a
		// non-numeric type field makes int.Parse throw.
		string[] maxCmds = maxArgs.Split('|');
		for (int i = 0; i < maxCmds.Length; i++)
		{
			string[] tmpCmds = maxCmds[i].Split(',');
			if (tmpCmds.Length < 2)
				continue;
			int numType = int.Parse(tmpCmds[0]);
			if (numType == type)
			{
				return tmpCmds[1];
			}
		}
		return string.Empty;
	}
	
	// 打开玉石列表弹出窗口
	private void ShowListPopup(ListCollection data, int select)
	{
		// The popup is built on first use and reused until CloseListPopup destroys it; after that,
		// the next open loads the prefab again.
		if (mListPopup == null)
		{
			GameObject prefab = AssetManager.LoadAtModule("StoneListPopup", "Stone");
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			mListPopup = go.GetComponent<UIStoneListPopup>();
		}
		mListPopup.gameObject.SetActive(true);
		// The callback and type are reassigned on every open, and mItemType remembers which slot
		// the pick fills in OnTypeEvent.
		mListPopup.onTrigger = OnTypeEvent;
		mListPopup.type = UIStoneListPopup.Type.Stone2;
		mListPopup.Data = data;
		mItemType = select;
	}
	
	// 关闭玉石列表弹出窗口
	private void CloseListPopup()
	{
		if (mListPopup != null)
		{
			mListPopup.gameObject.SetActive(false);
			// Because the popup is destroyed rather than only hidden, each open starts from a new
			// instance.
			Destroy(mListPopup.gameObject);
			mListPopup = null;
		}
	}

	// 鉴定玉石特效(镜子)
	public void ShowIdentifyAnimation()
	{
		// Plays two one-shot effects that destroy themselves: a mirror over the appraisal slot,
		// and a strike over Top/Attribute that starts at frame 6.
		UIAnimation ani = EffectManager.Show("Mirror", "", mIdentifyItem.transform);
		ani.destroyOnFinish = true;
		ani.loop = false;
		ani.depth = 10;
		ani.width = 110;
		ani.height = 110;
		ani.framerate = 12;
		ani.Play();
		Transform frame = transform.Find("Top/Attribute");
		UIAnimation ani1 = EffectManager.Show("Strengthen", "hit_", frame);
		ani1.transform.localPosition = Vector3.zero;
		ani1.destroyOnFinish = true;
		ani1.loop = false;
		ani1.depth = 10;
		ani1.width = 180;
		ani1.height = 160;
		ani1.CurrentFrame = 6;
		ani1.framerate = 12;
		ani1.Play();
	}
	
	// 炼化玉石特效（魂魄移动）
	private void ShowSmeltAnimation(Transform parent, EventDelegate.Callback onFinish = null)
	{
		// The list is created on first use and grows by one object per call.
		if (mAnimations == null)
		{
			mAnimations = new List<GameObject>();
		}
		UIAnimation ani = EffectManager.Show("GhostEffects", "ghost_move_", parent);
		ani.destroyOnFinish = true;
		ani.loop = false;
		ani.depth = 10;
		ani.width = 100;
		ani.height = 100;
		ani.framerate = 10;
		// Only a caller that passes onFinish learns when the effect ends; OnClickSmelt uses this
		// on the third slot to send its request.
		ani.onFinished = onFinish;
		ani.Play();
		mAnimations.Add(ani.gameObject);
	}
	
	// 设置完美鉴定可用
	private void SetPerfectEnable(bool value)
	{
		// The collider's state doubles as the current enabled flag, so repeating a call with the
		// same value does nothing.
		BoxCollider collider = mPerfect.GetComponent<BoxCollider>();
		if (collider.enabled == value)
			return;
		collider.enabled = value;
		UISprite nor = UnityHelper.GetSprite(mPerfect, "Normal");
		UILabel label = UnityHelper.GetLabel(mPerfect, "Label");
		UISprite mark = UnityHelper.GetSprite(mPerfectPrice, "Sprite");
		if (value)
		{
			nor.color = Color.white;
			label.color = Color.yellow;
			mark.color = Color.white;
			mPerfectPrice.color = Color.yellow;
		}
		else
		{
			// Disabling also unticks the toggle and sets the price to zero; enabling leaves the
			// price text for the caller to set.
			mPerfect.value = false;
			nor.color = Color.gray;
			label.color = Color.gray;
			mark.color = Color.gray;
			mPerfectPrice.color = Color.gray;
			mPerfectPrice.text = "0";
		}
	}
	
	// 设置鉴定玉石
	private void SetIdentifyItem(StoneValue value)
	{
		// A null value clears the slot and hides the icon; the book counter is refreshed on every
		// call.
		mIdentifyItem.Data = value;
		mIdentifyItem.gameObject.SetActive(value != null);
		
		// The shown count is the num of direct entry 12091, or 0 when that entry is absent.
		DirectValue bookValue = mGlobalModel.GetDirectByID(12091);
		int num = bookValue != null ? bookValue.num : 0;
		mBookNumber.text = "Remaining Appraisal Books:" + "[00ff00]" + num;
		if (value != null)
		{
			XmlFushi xml = XmlModel.Get<XmlFushi>(value.item_id);
			// Without its XmlFushi row, the icon and book count are updated, but the labels, tips
			// and perfect toggle keep their previous state.
			if (xml == null)
				return;
			string attribute = string.Empty;
			// Builds one line per wash_add entry as "display+value", adding "%" for num_type 2 and
			// the cap from stat_max when one exists. Entries with no XmlNumericBaseCell are
			// skipped.
			for (int i = 0; i < value.wash_add.Length; i++)
			{
				int etid = value.wash_add[i].type;
				float val = value.wash_add[i].value / value.wash_add[i].cu;
				
				XmlNumericBaseCell num_type = XmlModel.Get<XmlNumericBaseCell>(value.wash_add[i].type);
				if (num_type == null)
					continue;
				if (attribute != string.Empty)
					attribute += "\n";
				attribute += num_type.display + "+" + val;
				if (num_type.num_type == 2) attribute += "%";
				string max = GetMaxString(etid, xml.stat_max);
				if (max != string.Empty)
				{
					attribute += " " + "[00ff00]" + "(Max" + max + ")" + "[-]";
				}
			}
			mStoneAttribute.text = attribute;
			// The second tip goes 7 units below the attribute label's y, and further down by the
			// label's height when the label has text.
			Vector3 offset = mIdentifyTips2.transform.localPosition;
			offset.y = mStoneAttribute.transform.localPosition.y - 7;
			if (attribute != string.Empty) offset.y -= mStoneAttribute.height;
			mAttribute.SetActive(true);
			mIdentifyTips1.SetActive(false);
			mIdentifyTips2.SetActive(value.is_can == 1);
			mIdentifyTips2.transform.localPosition = offset;
			
			// Perfect appraisal is turned off when is_can is 0, or when there are three attributes
			// and is_can is 1; otherwise it is enabled and priced.
			if ((value.wash_add.Length == 3 && value.is_can == 1) || value.is_can == 0)
			{
				SetPerfectEnable(false);
			}
			else
			{
				SetPerfectEnable(true);
				// The price is the second field of the perfect_cost entry whose index equals the
				// current attribute count. For example, "1,50|2,80|3,120" with one attribute gives
				// "80". A missing entry or field gives "0".
				string[] tmps = xml.perfect_cost.Split('|');
				int length = value.wash_add.Length;
				if (length < tmps.Length)
				{
					string[] tmpcmds = tmps[length].Split(',');
					if (tmpcmds.Length > 1)
						mPerfectPrice.text = tmpcmds[1];
					else
						mPerfectPrice.text = "0";
				}
				else
				{
					mPerfectPrice.text = "0";
				}
			}
		}
		else
		{
			SetPerfectEnable(false);
			mAttribute.SetActive(false);
			mIdentifyTips1.SetActive(true);
			mIdentifyTips2.SetActive(false);
			mStoneAttribute.text = string.Empty;
			// Emptying the slot restarts the auto-put cursor.
			mAutoIndex = 0;
		}
	}
	
	// 设置炼化玉石
	private void SetSmeltItem(StoneValue value, int index)
	{
		UIStoneIconRender item = null;
		UILabel label = null;
		// Index 1 and index 2 pick their own slots; any other index falls through to slot 3.
		if (index == 1)
		{
			item = mSmeltItem1;
			label = mStoneAttribute1;
		}
		else if (index == 2)
		{
			item = mSmeltItem2;
			label = mStoneAttribute2;
		}
		else
		{
			item = mSmeltItem3;
			label = mStoneAttribute3;
		}
		
		item.Data = value;
		item.gameObject.SetActive(true);
		// Filling any slot hides the smelt hint, which only ChangeSmeltQuality shows again.
		mSmeltTips.gameObject.SetActive(false);
		string attribute = string.Empty;
		// Builds the same attribute lines as the appraisal slot, without the max cap.
		for (int i = 0; i < value.wash_add.Length; i++)
		{
			float val = value.wash_add[i].value / value.wash_add[i].cu;
			
			XmlNumericBaseCell num_type = XmlModel.Get<XmlNumericBaseCell>(value.wash_add[i].type);
			if (num_type == null)
				continue;
			if (attribute != string.Empty)
				attribute += "\n";
			attribute += num_type.display + "+" + val;
			if (num_type.num_type == 2) attribute += "%";
		}
		label.text = attribute;
	}
	
	// 改变鉴定品阶
	private void ChangeIdentifyQuality(int quality)
	{
		// Clearing the slot first also resets mAutoIndex through SetIdentifyItem.
		SetIdentifyItem(null);
		mSelectQuality1 = quality;
		mQuality1.text = GetQualityString(quality);
		// The count comes from GetIdentifyStones with last argument 1, the same call the appraisal
		// list popup makes.
		ListCollection list = mModel.GetIdentifyStones(quality, 0, 1);
		mNumber.text = "Selected" + "[00ff00]" + GetQualityString(quality) + "[-]" + "\n(" + "[ffff00]" + list.Count + " can be appraised[-])";
	}
	
	// 改变炼化品阶
	private void ChangeSmeltQuality(int quality)
	{
		// Empties all three smelt slots and restores their placeholder text; this runs both on a
		// quality change and after a finished smelt.
		mSmeltItem1.Data = null;
		mSmeltItem1.gameObject.SetActive(false);
		mSmeltItem2.Data = null;
		mSmeltItem2.gameObject.SetActive(false);
		mSmeltItem3.Data = null;
		mSmeltItem3.gameObject.SetActive(false);
		mSmeltTips.gameObject.SetActive(true);
		mStoneAttribute1.text = "[ffff00]Put in[-]";
		mStoneAttribute2.text = "[ffff00]Put in[-]";
		mStoneAttribute3.text = "[ffff00]Put in[-]";
		mQuality2.text = GetQualityString(quality);
		mSelectQuality2 = quality;
	}
	
	// 监听鉴定玉石成功
	private void OnIdentifySucceed(object data)
	{
		// Redraws the slot with the returned stone; when is_can is 0, the candidate count is
		// recomputed.
		StoneValue value = data as StoneValue;
		ShowIdentifyAnimation();
		SetIdentifyItem(value);
		if (value.is_can == 0)
		{
			ListCollection list = mModel.GetIdentifyStones(mSelectQuality1, 0, 1);
			mNumber.text = "Selected" + "[00ff00]" + GetQualityString(mSelectQuality1) + "[-]" + "\n(" + "[ffff00]" + list.Count + " can be appraised[-])";
		}
	}
	
	// 监听炼化玉石成功
	private void OnSmeltSucceed(object data)
	{
		ArrayList al = data as ArrayList;
        // Rewards are shown only when the list is non-empty; the slots are then cleared at the
        // unchanged smelt quality.
        if (al.Count > 0) RewardPopup.Show(al);
        ChangeSmeltQuality(mSelectQuality2);
 
		// The appraisal count is recomputed only when both parts have the same quality selected.
		if (mSelectQuality1 == mSelectQuality2)
		{
			ListCollection list = mModel.GetIdentifyStones(mSelectQuality1, 0, 1);
			mNumber.text = "Selected" + "[00ff00]" + GetQualityString(mSelectQuality1) + "[-]" + "\n(" + "[ffff00]" + list.Count + " can be appraised[-])";
		}
	}
	
	// 玉石列表类型监听
	private void OnTypeEvent(string type, object data)
	{
		// Only "ClosePopup" and "PutOnStone" are handled; other types are ignored.
		if (type == "ClosePopup")
		{
			CloseListPopup();
		}
		else if (type == "PutOnStone")
		{
			StoneValue value = data as StoneValue;
			// mItemType, set when the popup opened, decides whether the pick fills the appraisal
			// slot or one of smelt slots 1 to 3.
			if (mItemType == 0)
			{
				SetIdentifyItem(value);
			}
			else
			{
				SetSmeltItem(value, mItemType);
			}
			CloseListPopup();
			mAutoIndex = 0;
		}
	}
	
	// 选择鉴定的物品
	private void OnClickIdentifyItem(GameObject go)
	{
		StoneValue value = mIdentifyItem.Data as StoneValue;
		// The current stone's etid, or 0 when the slot is empty, is passed to GetIdentifyStones
		// together with the quality.
		int etid = value != null ? value.etid : 0;
		ShowListPopup(mModel.GetIdentifyStones(mSelectQuality1, etid, 1), 0);
	}
	
	// 改变鉴定玉石的方式
	private void OnChangePerfect()
	{
		// Alerts only when the toggle turns on, so unticking it shows nothing, including when
		// SetPerfectEnable does the unticking.
		if (mPerfect.value)
		{
			Alert.Show("Use Perfect Appraise can100%Appraise the next attribute", string.Empty);
		}
	}
	
	// 鉴定玉石
	private void OnClickIdentify()
	{
		// Requires a stone in the slot whose is_can is not 0; the result comes back through the
		// IdentifySucceed notice.
		if (mIdentifyItem.Data == null)
		{
            LabelAlert.Show("Please put in one runestone first.!");
			return;
		}
		StoneValue value = mIdentifyItem.Data as StoneValue;
		if (value.is_can == 0)
		{
            LabelAlert.Show("This runestone has reached the highest appraisal level.!");
			return;
		}
		int perfect = mPerfect.value ? 1 : 0;
		mModel.DoIdentifyStone(value.etid, perfect);
	}
	
	// 自动添加玉石
	private void OnClickAutoPut1()
	{
		// This call passes 0 as the last argument, unlike the count and popup calls, which pass 1.
		ListCollection list = mModel.GetIdentifyStones(mSelectQuality1, 0, 0);
		if (list.Count == 0)
		{
            LabelAlert.Show("No appraisable Runestone.!");
			return;
		}
		// Wraps the cursor when the list has shrunk or the cursor has run past its end. For
		// example, cursor 5 with 3 stones picks index 2 and leaves the cursor at 3, which wraps to
		// 0 on the next click.
		if (mAutoIndex >= list.Count)
		{
			mAutoIndex %= list.Count;
		}
		SetIdentifyItem(list[mAutoIndex] as StoneValue);
		mAutoIndex++;
	}
	
	// 选择鉴定的品阶
	private void OnClickQuality1()
	{
		// The quality popup is created once and shared with OnClickQuality2; its trigger is set
		// only at creation.
		if (mFilterPopup == null)
		{
			GameObject prefab = AssetManager.LoadAtModule("StoneQuality2Popup", "Stone");
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			mFilterPopup = go.GetComponent<UIStoneFilterPopup>();
			mFilterPopup.onTrigger = OnFilterQuality;
		}
		mQualityType = 1;
		// The popup is given the quality minus one, so quality 3 is passed as 2.
		mFilterPopup.Data = mSelectQuality1 - 1;
		mFilterPopup.gameObject.SetActive(true);
	}
	
	// 玉石品阶选择监听
	private void OnFilterQuality(string type, object data)
	{
		// data must be a boxed int. mQualityType routes it to the part that opened the popup, and
		// choosing the current quality changes nothing.
		int quality = (int)data;
		if (mQualityType == 1 && mSelectQuality1 != quality)
			ChangeIdentifyQuality(quality);
		else if (mQualityType == 2 && mSelectQuality2 != quality)
			ChangeSmeltQuality(quality);
	}
	
	// 选择炼化的物品
	private void OnClickSmeltItem(GameObject go)
	{
		// The slot number comes from the clicked object's name, so "Item2" gives 2; ShowListPopup
		// stores it as mItemType.
		int index = int.Parse(go.name.Replace("Item", string.Empty));
		StoneValue value1 = mSmeltItem1.Data as StoneValue;
		StoneValue value2 = mSmeltItem2.Data as StoneValue;
		StoneValue value3 = mSmeltItem3.Data as StoneValue;
		// The etids of stones already placed are passed to GetSmeltStones together with the smelt
		// quality.
		List<int> idList = new List<int>();
		if (value1 != null) idList.Add(value1.etid);
		if (value2 != null) idList.Add(value2.etid);
		if (value3 != null) idList.Add(value3.etid);
		ShowListPopup(mModel.GetSmeltStones(idList, mSelectQuality2, 1), index);
	}
	
	// 炼化玉石
	private void OnClickSmelt()
	{
		if (mSmeltItem1.Data == null || mSmeltItem2.Data == null || mSmeltItem3.Data == null)
		{
            LabelAlert.Show("Please fill in3 Runestones for smelting.");
			return;
		}
		// A second click during smelting returns here until the third effect finishes.
		if (mIsSmelting)
			return;
		mIsSmelting = true;
		ShowSmeltAnimation(mSmeltItem1.transform);
		ShowSmeltAnimation(mSmeltItem2.transform);
		// Only the third effect carries the callback, so the slot data is read when it fires, not
		// at the time of the click.
		ShowSmeltAnimation(mSmeltItem3.transform, () => {
			mIsSmelting = false;
			StoneValue value1 = mSmeltItem1.Data as StoneValue;
			StoneValue value2 = mSmeltItem2.Data as StoneValue;
			StoneValue value3 = mSmeltItem3.Data as StoneValue;
			mModel.DoSmeltStone(value1.etid, value2.etid, value3.etid);
		});
	}
	
	// 自动添加玉石
	private void OnClickAutoPut2()
	{
		StoneValue value1 = mSmeltItem1.Data as StoneValue;
		StoneValue value2 = mSmeltItem2.Data as StoneValue;
		StoneValue value3 = mSmeltItem3.Data as StoneValue;
		List<int> idList = new List<int>();
		if (value1 != null) idList.Add(value1.etid);
		if (value2 != null) idList.Add(value2.etid);
		if (value3 != null) idList.Add(value3.etid);
		// The etids already placed are passed here with last argument 0.
		ListCollection list = mModel.GetSmeltStones(idList, mSelectQuality2, 0);
		if (list.Count == 0)
		{
            LabelAlert.Show("No Runestones can be smelt.!");
			return;
		}
		// Empty slots are filled in order 1, 2, 3 from the end of the list, and each taken stone
		// is removed so none is placed twice. For example, with slot 2 filled and four candidates,
		// slot 1 gets the fourth and slot 3 gets the third.
		if (list.Count > 0 && value1 == null)
		{			
			int index = list.Count - 1;
			SetSmeltItem(list[index] as StoneValue, 1);
			list.RemoveAt(index);
		}
		if (list.Count > 0 && value2 == null)
		{
			int index = list.Count - 1;
			SetSmeltItem(list[index] as StoneValue, 2);
			list.RemoveAt(index);
		}
		if (list.Count > 0 && value3 == null)
		{
			int index = list.Count - 1;
			SetSmeltItem(list[index] as StoneValue, 3);
			list.RemoveAt(index);
		}
	}
	
	// 选择炼化的品阶
	private void OnClickQuality2()
	{
		// Mirrors OnClickQuality1, but marks the smelt part as the requester.
		if (mFilterPopup == null)
		{
			GameObject prefab = AssetManager.LoadAtModule("StoneQuality2Popup", "Stone");
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			mFilterPopup = go.GetComponent<UIStoneFilterPopup>();
			mFilterPopup.onTrigger = OnFilterQuality;
		}
		mQualityType = 2;
		mFilterPopup.Data = mSelectQuality2 - 1;
		mFilterPopup.gameObject.SetActive(true);
	}
	
	// 检查默认值
	public void CheckDefault()
	{
		// Does nothing until Start has fetched the model.
		if (mModel == null)
			return;
		// A stone preselected in the model sets the appraisal quality from its XmlFushi row and
		// fills the slot. It is then cleared, so later calls take the default branch.
		if (mModel.SelectStone != null)
		{
			XmlFushi xml = XmlModel.Get<XmlFushi>(mModel.SelectStone.item_id);
			ChangeIdentifyQuality(xml.quality);
			SetIdentifyItem(mModel.SelectStone);
			mModel.SelectStone = null;
		}
		else
		{
			// Without a preselected stone, both parts are reset to their current qualities.
			ChangeIdentifyQuality(mSelectQuality1);
			ChangeSmeltQuality(mSelectQuality2);
		}
	}
	
}
