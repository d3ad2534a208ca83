// Equipment collection bonus protocol (module 36, see DaoHengModel):
//   36,2 activate an equipment's bonus  request {itemid}  reply {actionResult}
/// <summary>
/// The equipment collection bonus: activates a collected equipment's bonus.
/// </summary>
public class EquipBuffModel : Model
{
    private const int CMD_ACTIVATE_ITEM = 2;

    public EquipBuffModel()
    {
        SocketManager.GetInstance().RegisterCallback(DaoHengModel.MODULE, CMD_ACTIVATE_ITEM, ActivateItemCallback, true);
    }

    public void DoGetActivationItemRequest(ASObject param)
    {
        SocketManager.GetInstance().PushMessage(DaoHengModel.MODULE, CMD_ACTIVATE_ITEM, param);
    }

    private void ActivateItemCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("ActivateItemResult", request);
        }
    }
}
