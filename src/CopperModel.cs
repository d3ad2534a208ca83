using System.Collections.Generic;

// Peach orchard protocol (module 47). Every reply holds actionResult {result (1 = ok), msg} and the
// page shown after it: {region_id, page_id, list [CopperPageInfoVO], user [CopperUserInfoVO],
// mail [CopperMailVO], msg [CopperMsgVO]}.
//   47,1 orchard page    request {region_id, page_id}
//   47,2 occupy a tree   request {region_id, page_id, page_pos}
//   47,3 extend 8 hours  request {region_id, page_id, page_pos}
//   47,4 give up a tree  request {region_id, page_id, page_pos}
/// <summary>
/// The peach orchard: the page shown (its trees), the player's tree slots, the battle log and the
/// thefts; "UpdatePage" follows each reply.
/// </summary>
public class CopperModel : Model
{
    private const int MODULE = 47;

    public int RegionId = 1;
    public List<CopperPageInfoVO> Trees = new List<CopperPageInfoVO>();
    public List<CopperUserInfoVO> MyTrees = new List<CopperUserInfoVO>();
    public List<CopperMailVO> Mails = new List<CopperMailVO>();
    public List<CopperMsgVO> Msgs = new List<CopperMsgVO>();

    public CopperModel()
    {
        for (int cmd = 1; cmd <= 4; cmd++)
        {
            SocketManager.GetInstance().RegisterCallback(MODULE, cmd, PageCallback);
        }
    }

    public void DoGetPeentoPageRequest(int regionId, int pageId)
    {
        ASObject request = new ASObject();
        request["region_id"] = regionId;
        request["page_id"] = pageId;
        SocketManager.GetInstance().PushMessage(MODULE, 1, request);
    }

    public void DoOccupPeentoPosRequest(ASObject args)
    {
        SocketManager.GetInstance().PushMessage(MODULE, 2, args);
    }

    public void DoOverPeentoTimeRequest(ASObject args)
    {
        SocketManager.GetInstance().PushMessage(MODULE, 3, args);
    }

    public void DoDropPeentoTreeRequest(ASObject args)
    {
        SocketManager.GetInstance().PushMessage(MODULE, 4, args);
    }

    private void PageCallback(ASObject response, ASObject request)
    {
        if (!ActionResult.Check(response, true))
        {
            return;
        }
        RegionId = (int)response["region_id"];
        Trees = ObjectHelper.Get<List<CopperPageInfoVO>>(response["list"]);
        MyTrees = ObjectHelper.Get<List<CopperUserInfoVO>>(response["user"]);
        Mails = ObjectHelper.Get<List<CopperMailVO>>(response["mail"]);
        Msgs = ObjectHelper.Get<List<CopperMsgVO>>(response["msg"]);
        NotifyAnObserver("UpdatePage");
    }
}
