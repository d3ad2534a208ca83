using UnityEngine;

/// <summary>
/// Today's battles window: one FightingInfoItemRenderer row per battle of the day, whose Button
/// replays it; "Background/Close" hands the close to the opener.
/// </summary>
public class FightingTodayInfoWin : UIScriptBehaviour
{
	private UIListContent listContent;

	public VoidEventHandler closeEventHandler;

	protected override void Start()
	{
		EventDelegate.Add(UnityHelper.GetButton(transform, "Background/Close").onClick, OnClose);
		listContent = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
		listContent.ItemRenderer = AssetManager.LoadAtModule("FightingInfoItemRenderer", "Fighting");
		base.Start();
	}

	protected override void CommitData()
	{
		listContent.DataProvider = ModelManager.GetModel<FightingModel>().mFightingBattleListContent;
	}

	private void OnClose()
	{
		closeEventHandler();
	}
}
