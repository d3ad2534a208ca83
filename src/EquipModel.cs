/*
 * Handles the equipment bag's server requests and list views. Each Do method fills an ASObject and
 * pushes it under a message pair. The constructor's registrations route each reply to a callback
 * that checks the action result, then either updates GlobalModel and notifies observers or shows
 * the server message. The DoCopy methods copy GlobalModel's equipment, fragment or dress lists
 * into ItemModelValue snapshots, sort the first two, and publish them for the bag screen.
 * ShowSuccinct stores an equip, a show type and a flag that the Equip screen reads on start to
 * open the refine window directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BELVODOR.Common;

/// <summary>
/// 1. EquipModel(装备模块)
/// </summary>
public class EquipModel : Model {

	private SocketManager mSocketManager;
	/// <summary>
	/// Set to 1 by ShowSuccinct; EquipController resets it to 0 after opening the refine window.
	/// </summary>
	private int mShowType = 0;  //显示类型 0：默认 1：显示洗练
	private EquipValue mEquipData = null;
	/// <summary>
	/// EquipController.OnSucc reads and clears this flag, then shows the Formation module.
	/// </summary>
	public bool mIsShowFromFormation = false;	//临时解决：从阵型里提升装备后，返回到阵型界面。
	public EquipModel() {
		mSocketManager = SocketManager.GetInstance();
		mSocketManager.RegisterCallback(3, 2, UpItemLevelCallback, true);
		mSocketManager.RegisterCallback(3, 3, WashItemCallback, true);
		mSocketManager.RegisterCallback(3, 4, ReplaceWashCallback, true);
		mSocketManager.RegisterCallback(3, 5, SellItemCallback, true);
		mSocketManager.RegisterCallback(3, 7, FragmentCombineCallback, true);
		mSocketManager.RegisterCallback(3, 8, ExpansionBagCallback, true);
		mSocketManager.RegisterCallback(3, 20, AutoUpItemLevelCallback, true);
	}


	#region socket回调
	/// <summary>
	/// On success the raw response goes to observers; the action result is decoded only on failure,
	/// to get its message.
	/// </summary>
	private void UpItemLevelCallback(ASObject response, ASObject request) {
		if (ActionResult.Check(response["actionResult"])) {
			NotifyAnObserver("Up_item_level", response);
		} else {
			ActionResult ar = ObjectHelper.Get<ActionResult>(response["actionResult"]);
			LabelAlert.Show(ar.msg);
		}
	}

	public void DoUpItemLevel(int etid) {
		ASObject request = new ASObject();
		request["etid"] = etid;
		mSocketManager.PushMessage(3, 2, request);
	}
	private void AutoUpItemLevelCallback(ASObject response, ASObject request) {
		if (ActionResult.Check(response["actionResult"])) {
			NotifyAnObserver("Auto_up_item_level", response);
		} else {
			ActionResult ar = ObjectHelper.Get<ActionResult>(response["actionResult"]);
			LabelAlert.Show(ar.msg);
		}
	}
	
	public void DoAutoUpItemLevel(int etid) {
		ASObject request = new ASObject();
		request["etid"] = etid;
		mSocketManager.PushMessage(3, 20, request);
	}
	

	/// <summary>
	/// Observers receive the washed values from "washData", but GlobalModel's equip is left
	/// unchanged here; only a replace commits them.
	/// </summary>
	private void WashItemCallback(ASObject response, ASObject request) {
		ActionResult ar = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (ActionResult.Check(ar)) {
			EquipValue vo = ObjectHelper.Get<EquipValue>(response["washData"]);
			NotifyAnObserver("Wash", vo);
		} else {
			LabelAlert.Show(ar.msg);
		}
	}

	public void DoWash(int etid, int wtype, int proc) {
		ASObject request = new ASObject();
		request["etid"] = etid;
		request["wtype"] = wtype;
		request["proc"] = proc;
		mSocketManager.PushMessage(3, 3, request);
	}

	/// <summary>
	/// GlobalModel is updated before observers are notified, so observers that read the global
	/// equip see the replaced values. A failure shows its message only when status is 0.
	/// </summary>
	private void ReplaceWashCallback(ASObject response, ASObject request) {
		ActionResult ar = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (ActionResult.Check(response["actionResult"])) {
			EquipValue vo = ObjectHelper.Get<EquipValue>(response["washData"]);
			GlobalModel model = ModelManager.GetModel<GlobalModel>();
			model.UpdateEquip(vo);
			NotifyAnObserver("Replace_wash", vo);
		} else if(ar.status == 0){
			LabelAlert.Show(ar.msg);
		}
	}

	public void DoReplaceWash(int etid) {
		ASObject request = new ASObject();
		request["etid"] = etid;
		mSocketManager.PushMessage(3, 4, request);
	}
	/// <summary>
	/// Holds the etid of the last combine request, because the reply callback looks the fragment up
	/// by this field rather than by the request; each new request overwrites it.
	/// </summary>
	private int mFragmentEtid=0;
	/// <summary>
	/// On success the fragment entry for the stored etid is read again. An entry that is missing or
	/// has a count of 0 or less is removed, and otherwise it is updated. The fragment list is then
	/// republished, and an alert names the new item from its XML entry.
	/// </summary>
	private void FragmentCombineCallback(ASObject response, ASObject request) {
		ActionResult ar = ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if (ActionResult.Check(response["actionResult"])) {
			GlobalModel model = ModelManager.GetModel<GlobalModel>();
			EquipFragmentValue data = model.GetEquipFragmentByTID(mFragmentEtid);
			if (data == null || data.num <= 0) {
				model.RemoveEquipFragment(data);
			} else {
				model.UpdateEquipFragment(data);
			}
			DoCopyEquipFragmentValue();

			EquipValue vo = ObjectHelper.Get<EquipValue>(response["itemvo"]);
			XmlItemArm xml = XmlModel.Get<XmlItemArm>(vo.item_id);
			Alert.Show("Congratulations! You’ve got "+xml.name,string.Empty, 1,null,null);
		} else if(ar.status == 0){
			LabelAlert.Show(ar.msg);
		}
	}

	public void DoFragmentCombine(int etid) {
		ASObject request = new ASObject();
		request["etid"] = etid;
		mSocketManager.PushMessage(3, 7, request);
		mFragmentEtid=etid;
	}

	private void ExpansionBagCallback(ASObject response, ASObject request) {
		// Only bag ids 1, 2 and 5 are handled; a reply for any other id returns before the result
		// is read. A success raises the matching capacity by 5; for example, max_equip 50 becomes
		// 55 before "Buy_bag_succ" is sent.
		int bid = (int)request["bid"];
		if (bid != 1 && bid != 2 && bid !=5) {
			return;
		}
		ActionResult ar = ObjectHelper.Get<ActionResult>(response);
		if (ActionResult.Check(response)) {
			GlobalModel model = ModelManager.GetModel<GlobalModel>();
			LabelAlert.Show("Expanded successfully",null);
			if (bid == 1) {
				model.User.max_equip += 5;
			} else if (bid == 2) {
				model.User.max_equip_fragment += 5;
			} else if(bid == 5){
				model.User.max_dress += 5;
			}
			NotifyAnObserver("Buy_bag_succ", null);
		} else if(ar.status == 0){
			LabelAlert.Show(ar.msg,null);
		}
	}

	public void DoExpansionBag(int bid) {
		ASObject request = new ASObject();
		request["bid"] = bid;
		mSocketManager.PushMessage(3, 8, request);
	}

	private void SellItemCallback(ASObject response, ASObject request) {
		// Uses the same bag-id filter as expansion. On success the server message is shown and
		// observers are told to refresh.
		int bid = (int)request["bid"];
		if (bid != 1 && bid != 2 && bid !=5) {
			return;
		}
		ActionResult ar = ObjectHelper.Get<ActionResult>(response);
		if (ActionResult.Check(response)) {
			LabelAlert.Show(ar.msg,null);
			NotifyAnObserver("Sell_item_succ", null);
		} else if(ar.status == 0){
			LabelAlert.Show(ar.msg,null);
		}
	}

	public void DoSellItem(int bid, string istr) {
		ASObject request = new ASObject();
		request["bid"] = bid;
		request["istr"] = istr;
		mSocketManager.PushMessage(3, 5, request);
	}

	#endregion

	#region 内部发起

	/// <summary>
	/// Every entry is a CopyEquipValue filled from GlobalModel.Equips, so the list widgets work on
	/// copies. The sorted list goes to "Set_arm" observers with the equip capacity as its max.
	/// </summary>
	public void DoCopyEquipValue() {
		ItemModelValue imv = new ItemModelValue();
		imv.max = GlobalModel.GetUser().max_equip;
		GlobalModel model = ModelManager.GetModel<GlobalModel>();
		for (int i = 0; i < model.Equips.Count; i++) {
			CopyEquipValue vo = new CopyEquipValue();
			vo.copy(model.Equips[i]);
			imv.item.Add(vo);
		}
		imv.item.Sort(new EquipReverserClass());
		NotifyAnObserver("Set_arm", imv);
	}

	// 获取复制的装备碎片
	public void DoCopyEquipFragmentValue() {
		ItemModelValue imv = new ItemModelValue();
		imv.max = GlobalModel.GetUser().max_equip_fragment;
		GlobalModel model = ModelManager.GetModel<GlobalModel>();
		for (int i = 0; i < model.EquipFragments.Count; i++) {
			CopyEquipFragmentValue vo = new CopyEquipFragmentValue();
			vo.copy(model.EquipFragments[i]);
			imv.item.Add(vo);
		}
		imv.item.Sort(new FragmentReverserClass());
		NotifyAnObserver("Get_tfragment_list", imv);
	}

	/// <summary>
	/// Unlike the equipment and fragment lists, the dress list is published unsorted.
	/// </summary>
	public void DoCopyEquipDressValue() {
		ItemModelValue imv = new ItemModelValue();
		imv.max = GlobalModel.GetUser().max_dress;
		GlobalModel model = ModelManager.GetModel<GlobalModel>();
		for (int i = 0; i < model.EquipDresses.Count; i++) {
			CopyEquipDressValue vo = new CopyEquipDressValue();
			vo.copy(model.EquipDresses[i]);
			imv.item.Add(vo);
		}
		NotifyAnObserver("Get_dress_list", imv);
	}

	/// <summary>
	/// EquipController's Start reads ShowType, EquipData and the formation flag to open the refine
	/// window in place of the plain bag view.
	/// </summary>
	public void ShowSuccinct(EquipValue data ,bool isShowFromFormation=false) {
		ModuleManager.Show("Equip");
		mEquipData = data;
		mShowType = 1;
		mIsShowFromFormation=isShowFromFormation;
	} 

	public EquipValue EquipData {
		get { return mEquipData; }
	}

	public int ShowType {
		get { return mShowType; }
		set { mShowType = value; }
	}
	
	public bool isShowFromFormation {
		get { return mIsShowFromFormation; }
		set { mIsShowFromFormation = value; }
	}

	/// <summary>
	/// Sorts equipped items (hpos not 0) before unequipped ones, then by higher quality, then by
	/// higher qualifications, then by lower XML id. For example, if x has quality 3 and y has
	/// quality 5, xml2.quality.CompareTo(xml1.quality) returns 1, so y comes first.
	/// </summary>
	public class EquipReverserClass : IComparer {
		#region IComparer 成员

		int IComparer.Compare(object x, object y) {
		    XmlItemArm xml1 = XmlModel.Get<XmlItemArm>((x as CopyEquipValue).item_id);
			XmlItemArm xml2 = XmlModel.Get<XmlItemArm>((y as CopyEquipValue).item_id);
			int result = 0;
				
			if((y as CopyEquipValue).hpos != 0 && (x as CopyEquipValue).hpos == 0) {
				result = 1;
			} else if((y as CopyEquipValue).hpos == 0 && (x as CopyEquipValue).hpos != 0) {
				result = -1;
			}
			
			if(result == 0)
			{
				result = xml2.quality.CompareTo(xml1.quality);
				if(result == 0)
				{
					result = xml2.qualifications.CompareTo(xml1.qualifications);
					if(result == 0)
					{
						result = xml1.id.CompareTo(xml2.id);
					}
				}
			}
			
			return result;
			
		}

		#endregion
	}

	// 分类器
	private class FragmentReverserClass : IComparer {
		#region IComparer 成员
		
		/// <summary>
		/// Sorts fragments that can be combined (num at least need_part) first, then by higher
		/// quality, larger count and lower id. For example, if x has num 10 with need_part 10 and y
		/// has num 4 with need_part 10, the result is -1 and x comes first.
		/// </summary>
		int IComparer.Compare(object x, object y) {
			XmlItemFragment xml1 = XmlModel.Get<XmlItemFragment>((x as CopyEquipFragmentValue).item_id);
			XmlItemFragment xml2 = XmlModel.Get<XmlItemFragment>((y as CopyEquipFragmentValue).item_id);
			int result = 0;
			if((y as CopyEquipFragmentValue).num >= xml2.need_part && (x as CopyEquipFragmentValue).num < xml1.need_part) {
				result = 1;
			} else if((y as CopyEquipFragmentValue).num < xml2.need_part && (x as CopyEquipFragmentValue).num >= xml1.need_part) {
				result = -1;
			}
			if(result == 0)
			{
				result = xml2.quality.CompareTo(xml1.quality);
				if(result == 0)
				{
					result = (y as CopyEquipFragmentValue).num.CompareTo((x as CopyEquipFragmentValue).num);
					if(result == 0)
					{
						result = xml1.id.CompareTo(xml2.id);
					}
				}
			}
			
			return result;
			
		}

		#endregion
	}
	#endregion
}
