/*
 * Lists battle rounds from a ListCollection, one report row each, using a row prefab from the
 * BattleTeam module. A "CheckReport" event from a row passes the battle key as a string to
 * BattleModel.StartReportBattle. The close button destroys the panel.
 */
using UnityEngine;

public class UIBattleTeamReport : UIScriptBehaviour
{
    private UIListLayout mLayout;
    
    protected override void Start()
    {
        mLayout = UnityHelper.Get<UIListLayout>(transform, "ScrollView/Layout");
        mLayout.ItemRenderer = AssetManager.LoadAtModule("BattleTeamReportRender", "BattleTeam");
        mLayout.EventHandler = onCheckReport;

        UIButton closeBtn = UnityHelper.GetButton(transform, "Close");
        EventDelegate.Add(closeBtn.onClick, OnClickClose);

        base.Start();
    }
    protected override void CommitData()
    {
        mLayout.DataProvider = mData as ListCollection;
    }

    private void onCheckReport(string type, object args)
    {
        if (type == "CheckReport")
        {
            BattleModel model = ModelManager.GetModel<BattleModel>();
            model.StartReportBattle(args as string);
        }
    }
    private void OnClickClose()
    {
        Destroy(gameObject);
    }
}
