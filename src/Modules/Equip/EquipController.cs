/*
 * Runs the bag screen, which has an equipment tab, a fragment tab and a collection/dress tab.
 * Switching to a tab loads its item renderer, records the bag id in mBagFlag and asks EquipModel
 * to publish a fresh copy of that list. OnSetList then binds the list, updates the carry count and
 * shows or hides the expansion button. Row events come back through OnTriggerEvent, which opens
 * popups or the refine, strengthen and combine actions. Expansion and selling go through confirm
 * dialogs and the model, and OnBuyBagSucc refreshes the count afterwards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BELVODOR.Common;
using BELVODOR.Common.Interfaces;

namespace Modules.Equip {
	public class EquipController : MonoBehaviour {

		private UISprite mBackground;
		private UIToggle mTabEquip;
		private UIToggle mTabEquipChip;
		private UIToggle mTabFashion;
		private UIPanel mPanel;
		private UIPanel mPlaidNumPanel;
		private UIButton mExpansionBtn;
		private UIButton mSellBtn;
		private SellItemWin mSellItemWin;
		private EquipSuccinctWin mSuccinctWin;
		/// <summary>
		/// Collection panel; it is shown only while the third tab is active.
		/// </summary>
		private EquipBuffController EquipBuff 			= null;

		private GameObject mFragmentFlag;
		private GameObject mCollectFlag;

		private EquipModel mModel;
		private UILabel mNumLabel;

		protected CopyEquipDressValue mSelectDressData;
		protected CopyEquipFragmentValue mFragData;
		/// <summary>
		/// The last ItemModelValue published by the model; selling and count refreshes read its
		/// items.
		/// </summary>
		protected object mData;
		/// <summary>
		/// Bag id sent with expansion requests: 1 on the equipment tab and 2 on the fragment tab.
		/// It also picks which tab to return to when the third tab is locked.
		/// </summary>
		protected int mBagFlag;
		protected UIListContent mEquipListContent;

		void Start() {
			InitializeView();

			mModel = ModelManager.GetModel<EquipModel>();
			// All three list notifications share OnSetList, so the list always shows whichever
			// list was published last.
			mModel.AddObserver("Set_arm", new NotificationObserver(OnSetList));
			mModel.AddObserver("Get_tfragment_list", new NotificationObserver(OnSetList));
			mModel.AddObserver("Get_dress_list", new NotificationObserver(OnSetList));
			mModel.AddObserver("Buy_bag_succ", new NotificationObserver(OnBuyBagSucc));

			EventDelegate.Add(mTabEquip.onChange, new EventDelegate.Callback(OnChangeEquipTab));
			EventDelegate.Add(mTabEquipChip.onChange, new EventDelegate.Callback(OnChangeEquipChipTab));
			EventDelegate.Add(mTabFashion.onChange, new EventDelegate.Callback(OnFashionTab));
			EventDelegate.Add(mExpansionBtn.onClick, new EventDelegate.Callback(OnExpansion));
			EventDelegate.Add(mSellBtn.onClick, new EventDelegate.Callback(OnSell));

			mSellItemWin.CloseHandler = OnCloseSellWin;
			mSuccinctWin.CloseHandler = OnSucc;
			// A ShowType of 1 comes from EquipModel.ShowSuccinct. Resetting it means the next
			// opening shows the normal bag.
			if (mModel.ShowType == 1) {
				OnShowSuccinct(mModel.EquipData);
				mModel.ShowType = 0;

			}

			// Tab badges are worked out only when navigation has flagged this module; OnDestroy
			// clears the flag.
			if (NavigationHelper.HasFlag("Equip")) {
				CheckFragmentFlag();
				CheckCollectFlag();
			}
		}

		/// <summary>
		/// Lights the fragment badge when any fragment has at least need_part pieces; opening the
		/// fragment tab hides it.
		/// </summary>
		private void CheckFragmentFlag() {
			GlobalModel model = ModelManager.GetModel<GlobalModel>();
			List<EquipFragmentValue> frags = model.EquipFragments;
			for (int i = 0; i < frags.Count; i++) {
				XmlItemFragment fragXml = XmlModel.Get<XmlItemFragment>(frags[i].item_id);
				if (fragXml != null && frags[i].num >= fragXml.need_part) {
					mFragmentFlag.SetActive(true);
					break;
				}
			}
		}

		/// <summary>
		/// The collection badge needs the direct entry with id 12093 to have num 8 or more, the
		/// player level to reach the EquipCollect open_point, and at least one collect entry whose
		/// activate is 1.
		/// </summary>
		private void CheckCollectFlag() {
			GlobalModel model = ModelManager.GetModel<GlobalModel>();
			DirectValue direct = model.GetDirectByID(12093);
			if (direct == null || direct.num < 8) {
				return;
			}
				
			XmlOpenConditions open = XmlModel.Get<XmlOpenConditions>("EquipCollect");
			if (open != null) {
				if (model.User.level >= open.open_point) {
					List<CollectInfoVO> lists = model.EquipCollect;
					for (int i = 0; i < lists.Count; i++) {
						if (lists[i].activate == 1) {
							mCollectFlag.SetActive(true);
							break;
						}
					}
				}
			}
		}

		void OnDestroy() {
			if (mModel != null) {

				if(NavigationHelper.HasFlag("Equip"))
					NavigationHelper.RemoveFlag("Equip");

				// These are new delegate instances, but C# delegates for the same method and
				// target compare equal to the ones added in Start.
				mModel.RemoveObserver("Set_arm", new NotificationObserver(OnSetList));
				mModel.RemoveObserver("Get_tfragment_list", new NotificationObserver(OnSetList));
				mModel.RemoveObserver("Get_dress_list", new NotificationObserver(OnSetList));
				mModel.RemoveObserver("Buy_bag_succ", new NotificationObserver(OnBuyBagSucc));

				mModel = null;
			}
		}

		private void InitializeView() {								
			UnityEngine.Transform transMenu = transform.Find("Menu");
			mTabEquip = UnityHelper.Get<UIToggle>(transMenu, "TabEquip");		
			mTabEquipChip = UnityHelper.Get<UIToggle>(transMenu, "TabEquipChip");
			mTabFashion = UnityHelper.Get<UIToggle>(transMenu, "TabFashion");
			// The tabs are one group, the equipment tab on at the start.
			mTabEquip.group = mTabEquipChip.group = mTabFashion.group = 1;
			mTabEquip.value = true;
			mPanel = UnityHelper.Get<UIPanel>(transform, "ScrollView");
			mPlaidNumPanel = UnityHelper.Get<UIPanel>(transform, "PlaidNumPanel");

			mExpansionBtn = UnityHelper.Get<UIButton>(transMenu, "ExpansionBtn");
			mSellBtn = UnityHelper.Get<UIButton>(transMenu, "SellBtn");

			mSellItemWin = UnityHelper.Get<SellItemWin>(transform, "SellItemWin");
			mSuccinctWin = UnityHelper.Get<EquipSuccinctWin>(transform, "EquipSuccinctWin");
			mBackground = UnityHelper.Get<UISprite>(transform, "EquipWinBg");
			
			// Both operands are ints, so the division truncates before the result becomes a float.
			// For a 750×1334 screen, 640*1334/750 gives 1138, so the clip height is 728, centred
			// at y = -364. The background becomes 938 high, and the counter panel sits at y =
			// -988.
			float height = 640 * Screen.height / Screen.width;
			Vector4 pannelClipRegion = new Vector4();
			Vector4 clipRegion = mPanel.baseClipRegion;
			pannelClipRegion.x = clipRegion.x;
			pannelClipRegion.z = clipRegion.z;
			pannelClipRegion.w = height - 410F;
			pannelClipRegion.y = -pannelClipRegion.w / 2;
			
			mPanel.baseClipRegion = pannelClipRegion;
			
			mBackground.height = (int)(height - 200);
			
			mPlaidNumPanel.transform.localPosition = new Vector3(0, -height + 150, 0);	
						
			mEquipListContent = mPanel.GetComponentInChildren<UIListContent>();
			mEquipListContent.eventHandler = OnTriggerEvent;

			mNumLabel = mPlaidNumPanel.GetComponentInChildren<UILabel>();

			mFragmentFlag = UnityHelper.GetObject(transMenu, "TabEquipChip/Flag");
			mCollectFlag = UnityHelper.GetObject(transMenu, "TabFashion/Flag");

			EquipBuff 					= UnityHelper.Get<EquipBuffController>(this.transform, "EquipCollectfPanel");
			EquipBuff.gameObject.SetActive(false);
		}

		/// <summary>
		/// onChange fires both when a toggle turns on and when it turns off, so each tab handler
		/// acts only when its own toggle became on.
		/// </summary>
		private void OnChangeEquipTab() {
			if (mTabEquip.value) {
				mPanel.gameObject.SetActive(true);

				mBagFlag =1;
				mSellBtn.gameObject.SetActive(true);
                mEquipListContent.ItemRenderer = AssetManager.LoadAtModule("EquipItemRenderer", "Equip");

                mModel.DoCopyEquipValue();
				mPlaidNumPanel.gameObject.SetActive(true);
				EquipBuff.gameObject.SetActive (false);
			}
		}

		private void OnChangeEquipChipTab() {
			if (mTabEquipChip.value) {
				mPanel.gameObject.SetActive(true);
				
				mBagFlag =2;
				mSellBtn.gameObject.SetActive(true);
                mEquipListContent.ItemRenderer = AssetManager.LoadAtModule("EquipFragmentItemRenderer", "Equip");
				mModel.DoCopyEquipFragmentValue();
				mPlaidNumPanel.gameObject.SetActive(true);
				EquipBuff.gameObject.SetActive (false);

				mFragmentFlag.SetActive(false);
			}
		}

		/// <summary>
		/// Below the open level the tab is refused: a message is shown and the toggle matching
		/// mBagFlag is turned back on. Otherwise the list, sell button, counter and expansion
		/// button are hidden and the collection panel is refreshed.
		/// </summary>
		private void OnFashionTab() {
			if (mTabFashion.value) {
				XmlOpenConditions open = XmlModel.Get<XmlOpenConditions>("EquipCollect");
				if(open.open_point>GlobalModel.GetUser().level){

					LabelAlert.Show(open.name + open.point_out,null);
					if(mBagFlag==1){
						mTabEquip.value=true;
					}
					if(mBagFlag==2){
						mTabEquipChip.value=true;
					}

				}else{
					mPanel.gameObject.SetActive(false);
					mSellBtn.gameObject.SetActive(false);
					mPlaidNumPanel.gameObject.SetActive(false);
					mExpansionBtn.gameObject.SetActive(false);
					EquipBuff.gameObject.SetActive (true);
					EquipBuff.InvalidNow ();

					mCollectFlag.SetActive(false);
				}
			}
		}

		/// <summary>
		/// The type strings are matched exactly, and unmatched types are ignored.
		/// </summary>
		private void OnTriggerEvent(string type, object data) {
			switch (type) {
			case "Show_equip_item":
				// Items whose XML entry has a non-zero forge_able offer both Forge and Strengthen.
				if(XmlModel.Get<XmlItemArm>((data as CopyEquipValue).item_id).forge_able!=0){
					EquipPopup.Show((data as CopyEquipValue).GetEquipValue(), "Forge|Strengthen", OnShowStrengthenWin, EquipPopup.Type.Owner);
				}else{
					EquipPopup.Show((data as CopyEquipValue).GetEquipValue(), "Strengthen", OnShowStrengthenWin, EquipPopup.Type.Owner);
				}
				break;
			case "Show_fragment_item":
				EquipPopup.Show((data as CopyEquipValue).GetEquipValue(), "Back", null, EquipPopup.Type.Owner);
				break;
			case "Open_strengthen_win":
				EquipStrengthenPopup.Show((data as CopyEquipValue).GetEquipValue(), this.transform, OnSucc);
				break;
			case "Open_succinct_win":
					// Refining requires level 26, and the item's forge_able must also be non-zero.
					if(GlobalModel.GetUser().level<26){
						LabelAlert.Show("Need26Open for Lv.",null);
					}else{
						if(XmlModel.Get<XmlItemArm>((data as EquipValue).item_id).forge_able!=0){
							mSuccinctWin.Data = data;
							mSuccinctWin.gameObject.SetActive(true);
						}else{
							Alert.Show("This equipment cannot be refined.！",string.Empty,1,null,null);;
						}
						break;
					}
					break;
			case "Frag_composite":
				// On success the model updates GlobalModel and republishes the fragment list,
				// which reaches OnSetList.
				mFragData = (data as CopyEquipFragmentValue);
				mModel.DoFragmentCombine((data as CopyEquipFragmentValue).etid);
				break;
			case "Show_dress_item":
				DressPopup.Show((data as CopyEquipDressValue).GetEquipDressValue(), 8);
				break;
			}
		}

		/// <summary>
		/// obj is the updated EquipValue. Every row with the same etid copies it and is redrawn;
		/// afterwards the formation flag, if set, is cleared and Formation is shown.
		/// </summary>
		private void OnSucc(object obj) {
			for(int i = 0;i < mEquipListContent.DataProvider.Count;i ++) {
				if((obj as EquipValue).etid == (mEquipListContent.DataProvider[i] as CopyEquipValue).etid) {
					(mEquipListContent.DataProvider[i] as CopyEquipValue).copy(obj);
					mEquipListContent.DataProvider.UpdateItem(mEquipListContent.DataProvider[i]);
				}
			}

			if(mModel.isShowFromFormation){
				mModel.isShowFromFormation=false;
				ModuleManager.Show("Formation");
			}
		}

		private void OnShowStrengthenWin(string type, object obj) {
			if(type == "EquipStrengthen") {
				EquipStrengthenPopup.Show(obj, this.transform, OnSucc);
			} else if(type == "EquipForce") {
				if(GlobalModel.GetUser().level < 26) {
					LabelAlert.Show("Need26Open for Lv.",null);
					return;
				} else {
					mSuccinctWin.Data = obj;
					mSuccinctWin.gameObject.SetActive(true);
				}
			}
		}

		private void OnShowExpansionBtn() {
			if (mTabEquip.value) {
				// The expansion button hides at the caps: 100 equipment slots, 100 fragment slots
				// or 200 dress slots.
				if (GlobalModel.GetUser().max_equip >= 100) {
					mExpansionBtn.gameObject.SetActive(false);
				} else {
					mExpansionBtn.gameObject.SetActive(true);
				}
			} else if (mTabEquipChip.value) {
				if (GlobalModel.GetUser().max_equip_fragment >= 100) {
					mExpansionBtn.gameObject.SetActive(false);
				} else {
					mExpansionBtn.gameObject.SetActive(true);
				}
			} else if (mTabFashion.value) {
				if (GlobalModel.GetUser().max_dress >= 200) {
					mExpansionBtn.gameObject.SetActive(false);
				} else {
					mExpansionBtn.gameObject.SetActive(true);
				}
			}
		}

		private void OnSetList(object data) {
			ItemModelValue vo = data as ItemModelValue;
			mData = vo;
	
			mEquipListContent.DataProvider = vo.item;
			mEquipListContent.InvalidAnimateNow(1);
			mNumLabel.text = "Carry:[00CC00]" + vo.item.Count + "/" + vo.max;

			OnShowExpansionBtn();

			//Show specify Dress
			if(mTabFashion.value){
				mSelectDressData=null;
				foreach(object item in mEquipListContent.DataProvider){
					if(!(item is CopyEquipDressValue)){
						break;
					}
					if((item as CopyEquipDressValue).hpos>0){
						mSelectDressData=(item as CopyEquipDressValue);
					}
					if(mSelectDressData!=null){
						break;
					}
				}
			}
		}

		// 扩充背包
		private void OnExpansion() {
			AudioManager.PlayButtonSound();
			string name = string.Empty;
			UserValue user = GlobalModel.GetUser();
			int num = 0;
			if (mTabEquip.value) {
				name = mTabEquip.GetComponentInChildren<UILabel>().text;
				// num counts the expansions already bought above the base capacity of 50, or 100
				// for dresses.
				num = (user.max_equip - 50) / 5;
			} else if (mTabEquipChip.value) {
				name = mTabEquipChip.GetComponentInChildren<UILabel>().text;
				num = (user.max_equip_fragment - 50) / 5;
			} else if (mTabFashion.value) {
				name = mTabFashion.GetComponentInChildren<UILabel>().text;
				num = (user.max_dress - 100) / 5;
			}
			// Each expansion costs 25 more than the last; for example, max_equip 60 gives num 2
			// and a price of 75.
			int gold = (num + 1) * 25;
			Alert.Show("Need to spend " + gold + " Ingot buying " + " 5 " + name + " bag", string.Empty, 3, null, OnExpansionYes);
		}

		// 打开出售窗口
		private void OnSell() {
			AudioManager.PlayButtonSound();
			mSellItemWin.Data = (mData as ItemModelValue).item;
			mSellItemWin.gameObject.SetActive(true);
			mEquipListContent.gameObject.SetActive(false);
			mPlaidNumPanel.gameObject.SetActive(false);
		}

		// 装备背包扩充通知
		private void OnExpansionYes(uint flags) {
			// Only a flags value of 1 sends the request, with the bag id from the last equipment
			// or fragment tab.
			if (flags == 1) {
				mModel.DoExpansionBag(mBagFlag);
			}
		}

		// 扩充背包回调
		private void OnBuyBagSucc(object data) {
			// Combines the cached list's count with the user's capacity, which the model raises
			// before notifying.
			ItemModelValue vo = mData as ItemModelValue;
			if (mTabEquip.value) {
				mNumLabel.text = "Carry:[00CC00]" + vo.item.Count + "/" + GlobalModel.GetUser().max_equip;
			} else if (mTabEquipChip.value) {
				mNumLabel.text = "Carry:[00CC00]" + vo.item.Count + "/" + GlobalModel.GetUser().max_equip_fragment;
			} else if (mTabFashion.value) {
				mNumLabel.text = "Carry:[00CC00]" + vo.item.Count + "/" + GlobalModel.GetUser().max_dress;
			}
			OnShowExpansionBtn();
		}

		private void OnCloseSellWin(object data) {
			mEquipListContent.gameObject.SetActive(true);
			mPlaidNumPanel.gameObject.SetActive(true);
			// Reuses the count refresh so the carry label is correct after the sell window closes.
			OnBuyBagSucc(null);
		}

		private void OnShowSuccinct(object data) {
			// Goes through the same refine case as list events, so the level and forge_able checks
			// apply.
			OnTriggerEvent("Open_succinct_win", data);
		}
	}
}
