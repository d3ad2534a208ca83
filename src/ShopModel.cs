using System.Collections.Generic;

// Shop protocol (module 22):
//   22,1  goods      request {}                     reply {actionResult, goods [{shopid, bproc, proc_count}]}
//   22,2  buy goods  request {shopid, num}          reply {actionResult, rewardinfo [{bid, ctype, id, num}]}
//   22,3  packs      request {}                     reply {actionResult, packs [{id (XmlItemShop), isBuy}]}
//   22,9  buy a pack request {buyVipLv}             reply {actionResult, rewardinfo [...]}
//   22,10 draws      request {}                     reply {actionResult, list [{downtime, gold_cost, gold_cost_ten, cur_num}]}
//                    (the ingot draw, then the token draw)
//   22,11 recruit    request {type (1 ingots, 2 a token)} reply {actionResult, hero_id}
// A refusal's msg is shown as a label; a purchase shows its rewards and asks for its list again.
public class ShopModel : Model
{
    private const int MODULE = 22;
    private const int CMD_GOODS = 1;
    private const int CMD_BUY_GOODS = 2;
    private const int CMD_PACKS = 3;
    private const int CMD_BUY_PACK = 9;
    private const int CMD_DRAWS = 10;
    private const int CMD_RECRUIT = 11;

    // The tab the Shop screen opens on: 0 recruit, 1 goods, 2 packs.
    public int ShowType;

    public ShopModel()
    {
        SocketManager socket = SocketManager.GetInstance();
        socket.RegisterCallback(MODULE, CMD_GOODS, GoodsCallback, true);
        socket.RegisterCallback(MODULE, CMD_BUY_GOODS, BuyCallback, true);
        socket.RegisterCallback(MODULE, CMD_PACKS, PacksCallback, true);
        socket.RegisterCallback(MODULE, CMD_BUY_PACK, BuyCallback, true);
        socket.RegisterCallback(MODULE, CMD_DRAWS, DrawsCallback, true);
        socket.RegisterCallback(MODULE, CMD_RECRUIT, RecruitCallback, true);
    }

    public void DoGetGoods()
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_GOODS, null);
    }

    public void DoBuyGoods(int shopid)
    {
        ASObject request = new ASObject();
        request["shopid"] = shopid;
        request["num"] = 1;
        SocketManager.GetInstance().PushMessage(MODULE, CMD_BUY_GOODS, request);
    }

    public void DoGetPacks()
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_PACKS, null);
    }

    public void DoBuyPack(ASObject request)
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_BUY_PACK, request);
    }

    public void DoGetDraws()
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_DRAWS, null);
    }

    public void DoRecruit(int type)
    {
        ASObject request = new ASObject();
        request["type"] = type;
        SocketManager.GetInstance().PushMessage(MODULE, CMD_RECRUIT, request);
    }

    private void GoodsCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            NotifyAnObserver("Shop_goods", new ListCollection(ObjectHelper.Get<List<ShopGoodsValue>>(response["goods"])));
        }
    }

    private void BuyCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            RewardPopup.Show(ObjectHelper.Get<List<ResourceValue>>(response["rewardinfo"]));
            if (request.ContainsKey("shopid"))
            {
                DoGetGoods();
            }
            else
            {
                DoGetPacks();
            }
        }
    }

    private void PacksCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            ListCollection packs = new ListCollection();
            foreach (ASObject row in (object[])response["packs"])
            {
                ShopPacksValue pack = new ShopPacksValue();
                pack.item = XmlModel.Get<XmlItemShop>(row["id"]);
                pack.isBuy = (int)row["isBuy"];
                packs.Add(pack);
            }
            NotifyAnObserver("Shop_packs", packs);
        }
    }

    private void DrawsCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            NotifyAnObserver("Tear_package_hero", ObjectHelper.Get<List<ShopValue>>(response["list"]));
        }
    }

    private void RecruitCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], ActionResult.Type.LABEL))
        {
            NotifyAnObserver("Show_hero", XmlModel.Get<XmlHero>(response["hero_id"]));
            DoGetDraws();
        }
    }
}
