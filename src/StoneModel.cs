using System.Collections;
using System.Collections.Generic;
using DALDELOR.File.XmlTable;

// Runestone protocol (module 40):
//   40,1 stones   request {}                           reply {actionResult, stones (all of them)}
//   40,2 identify request {etid, perfect (1: perfect)} reply {actionResult, stones}
//   40,3 smelt    request {etid1, etid2, etid3}        reply {actionResult, stones, reward}
//   40,4 sell     request {stones ("etid:num|...")}    reply {actionResult, stones}
//   40,5 put on   request {etid, pos}                  reply {actionResult, stones}
//   40,6 insert   request {etid, pos}                  reply {actionResult, stones}
// stones: StoneValue objects; past 40,1 only the changed ones, a num of 0 removing the stone.
// reward: the goods smelting gives (ResourceValue). A failed reply's msg is shown.
public class StoneModel : Model
{
    private const int MODULE = 40;
    private const int CMD_STONES = 1;
    private const int CMD_IDENTIFY = 2;
    private const int CMD_SMELT = 3;
    private const int CMD_SELL = 4;
    private const int CMD_PUT_ON = 5;
    private const int CMD_INSERT = 6;

    public List<StoneValue> Stones = new List<StoneValue>();
    // The stone the appraisal panel opens with, once.
    public StoneValue SelectStone;

    private ListCollection mSellStones = new ListCollection();

    public StoneModel()
    {
        SocketManager socket = SocketManager.GetInstance();
        socket.RegisterCallback(MODULE, CMD_STONES, StonesCallback, true);
        socket.RegisterCallback(MODULE, CMD_IDENTIFY, IdentifyCallback, true);
        socket.RegisterCallback(MODULE, CMD_SMELT, SmeltCallback, true);
        socket.RegisterCallback(MODULE, CMD_SELL, SellCallback, true);
        socket.RegisterCallback(MODULE, CMD_PUT_ON, UpdateCallback, true);
        socket.RegisterCallback(MODULE, CMD_INSERT, UpdateCallback, true);
    }

    public void DoGetStones()
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_STONES);
    }

    public void DoIdentifyStone(object etid, int perfect)
    {
        ASObject args = new ASObject();
        args["etid"] = etid;
        args["perfect"] = perfect;
        SocketManager.GetInstance().PushMessage(MODULE, CMD_IDENTIFY, args);
    }

    public void DoSmeltStone(object etid1, object etid2, object etid3)
    {
        ASObject args = new ASObject();
        args["etid1"] = etid1;
        args["etid2"] = etid2;
        args["etid3"] = etid3;
        SocketManager.GetInstance().PushMessage(MODULE, CMD_SMELT, args);
    }

    public void DoSellStone(string stones)
    {
        ASObject args = new ASObject();
        args["stones"] = stones;
        SocketManager.GetInstance().PushMessage(MODULE, CMD_SELL, args);
    }

    public void DoPutOnStone(int etid, int pos)
    {
        PushStone(CMD_PUT_ON, etid, pos);
    }

    public void DoInsertStone(int etid, int pos)
    {
        PushStone(CMD_INSERT, etid, pos);
    }

    private void PushStone(int cmd, int etid, int pos)
    {
        ASObject args = new ASObject();
        args["etid"] = etid;
        args["pos"] = pos;
        SocketManager.GetInstance().PushMessage(MODULE, cmd, args);
    }

    /// <summary>
    /// Stones of QUALITY still to be appraised but ETID; with ALL 0 only those not inserted.
    /// </summary>
    public ListCollection GetIdentifyStones(int quality, int etid, int all)
    {
        ListCollection list = new ListCollection();
        foreach (StoneValue stone in Stones)
        {
            if (stone.is_can == 1 && stone.etid != etid && IsOf(stone, quality, all))
            {
                list.Add(stone);
            }
        }
        return list;
    }

    /// <summary>
    /// Stones of QUALITY but those of ETIDS; with ALL 0 only those not inserted.
    /// </summary>
    public ListCollection GetSmeltStones(List<int> etids, int quality, int all)
    {
        ListCollection list = new ListCollection();
        foreach (StoneValue stone in Stones)
        {
            if (!etids.Contains(stone.etid) && IsOf(stone, quality, all))
            {
                list.Add(stone);
            }
        }
        return list;
    }

    /// <summary>
    /// The stones not inserted, unticked; a sold stone leaves this list.
    /// </summary>
    public ListCollection GetSellStones()
    {
        mSellStones = new ListCollection();
        foreach (StoneValue stone in Stones)
        {
            if (stone.suit == 0)
            {
                StoneCheckValue check = new StoneCheckValue();
                check.stone = stone;
                mSellStones.Add(check);
            }
        }
        return mSellStones;
    }

    private bool IsOf(StoneValue stone, int quality, int all)
    {
        XmlFushi xml = XmlModel.Get<XmlFushi>(stone.item_id);
        return xml != null && xml.quality == quality && (all == 1 || stone.suit == 0);
    }

    private StoneValue FindStone(int etid)
    {
        foreach (StoneValue stone in Stones)
        {
            if (stone.etid == etid)
            {
                return stone;
            }
        }
        return null;
    }

    private void StonesCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true, true))
        {
            Stones = ObjectHelper.Get<List<StoneValue>>(response["stones"]);
            NotifyAnObserver("UpdateStones");
        }
    }

    private void IdentifyCallback(ASObject response, ASObject request)
    {
        if (Update(response))
        {
            NotifyAnObserver("IdentifySucceed", FindStone((int)request["etid"]));
        }
    }

    private void SmeltCallback(ASObject response, ASObject request)
    {
        if (Update(response))
        {
            NotifyAnObserver("SmeltSucceed", new ArrayList(ObjectHelper.Get<List<ResourceValue>>(response["reward"])));
        }
    }

    private void SellCallback(ASObject response, ASObject request)
    {
        if (Update(response))
        {
            NotifyAnObserver("SellSucceed");
        }
    }

    private void UpdateCallback(ASObject response, ASObject request)
    {
        Update(response);
    }

    // Applies the changed stones of a good reply: a held stone is changed in place, so that every
    // panel showing it follows; a new one is added, one at num 0 removed.
    private bool Update(ASObject response)
    {
        if (!ActionResult.Check(response, true, true))
        {
            return false;
        }
        foreach (ASObject data in (object[])response["stones"])
        {
            StoneValue stone = FindStone((int)data["etid"]);
            if (stone == null)
            {
                stone = new StoneValue();
                Stones.Add(stone);
            }
            ObjectHelper.SetValue(stone, data);
            if (stone.num <= 0)
            {
                Stones.Remove(stone);
                for (int i = mSellStones.Count - 1; i >= 0; i--)
                {
                    if (((StoneCheckValue)mSellStones[i]).stone == stone)
                    {
                        mSellStones.RemoveAt(i);
                    }
                }
            }
        }
        NotifyAnObserver("UpdateStones");
        return true;
    }
}
