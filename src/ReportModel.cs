/// <summary>
/// Battle reports of the mail and the fight lists: a report is asked of the server and replayed
/// by BattleModel.
/// </summary>
public class ReportModel : Model
{
    public void DoReport(string key)
    {
        ModelManager.GetModel<BattleModel>().StartReportBattle(key);
    }
}
