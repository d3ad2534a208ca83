// Treasure collection bonus protocol (module 36, see DaoHengModel):
//   36,3 activate a treasure's bonus  request {treasureid}  reply {actionResult}
/// <summary>
/// The treasure collection bonus: activates a collected treasure's bonus.
/// </summary>
public class TreasureBuffModel : Model
{
    private const int CMD_ACTIVATE_TREASURE = 3;

    public TreasureBuffModel()
    {
        SocketManager.GetInstance().RegisterCallback(DaoHengModel.MODULE, CMD_ACTIVATE_TREASURE, ActivateTreasureCallback, true);
    }

    public void DoGetActivationTreasureRequest(ASObject param)
    {
        SocketManager.GetInstance().PushMessage(DaoHengModel.MODULE, CMD_ACTIVATE_TREASURE, param);
    }

    private void ActivateTreasureCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("ActivateTreasureResult", request);
        }
    }
}
