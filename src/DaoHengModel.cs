// Hero collection bonus protocol (module 36; the collection bonus models share it):
//   36,1 activate a hero's bonus  request {hero_id}  reply {actionResult}
/// <summary>
/// The hero collection bonus (DaoHeng): activates a collected hero's bonus.
/// </summary>
public class DaoHengModel : Model
{
    public const int MODULE = 36;
    private const int CMD_ACTIVATE_HERO = 1;

    public DaoHengModel()
    {
        SocketManager.GetInstance().RegisterCallback(MODULE, CMD_ACTIVATE_HERO, ActivateHeroCallback, true);
    }

    public void DoActivateHeroRequest(ASObject param)
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_ACTIVATE_HERO, param);
    }

    private void ActivateHeroCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("ActivateHeroResult", request);
        }
    }
}
