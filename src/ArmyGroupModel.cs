using System;
using System.Collections.Generic;
using AppDLL;

// Faction protocol (module CMD.CMD_MODULE.CMD_FAMILY = 9; 9,25 and 9,38..9,46 belong to MailModel,
// BattleTeamModel and DragonBossBattleModel). Every reply holds actionResult {result (1 = ok), msg}.
//   9,1  faction list      request {page}           reply {ctime, listVO [FamilyInfoValue], spend_list}
//   9,2  search faction    request {name}           reply {listVO [FamilyInfoValue]}
//   9,3  apply to join     request {family_id}      reply {}
//   9,4  cancel apply      request {family_id}      reply {}
//   9,5  own faction       request {}               reply {familyInfo (FamilyInfoValue), build [FamilyTeachInfoValue], members [FamilyMemberInfoValue]}
//   9,6  applicants        request {}               reply {list [FamilyMemberInfoValue]}
//   9,7  quit / disband    request {}               reply {} (the user's family_id comes with the 2,2 push)
//   9,8  remove a member   request {user_id}        reply {}
//   9,9  transfer leader   request {user_id}        reply {}
//   9,10 appoint/dismiss   request {type (1 vice, 0 member), user_id}   reply {}
//   9,11 declaration       request {desc}           reply {}
//   9,12 inner notice      request {inner_desc}     reply {}
//   9,13 history           request {}               reply {list [FamilyDynamicValue]}
//   9,14 hall              request {}               reply {FamilyHallValue}
//   9,15 worship           request {type}           reply {}
//   9,16 dungeon           request {}               reply {curproc, max_fight, suproc, max_sup, list [FamilyFubenListValue]}
//   9,17 fine shop         request {}               reply {list}
//   9,18 common shop       request {}               reply {list}
//   9,19 activities        request {}               reply {list}
//   9,20 warehouse         request {}               reply {list}
//   9,21 stage's teams     request {fuid}           reply {CopyBigTeamList [FamilyBigTeamValue], CopySmallTeamList [FamilySmallTeamValue]}
//   9,22 create team       request {fuid}           reply as 9,21
//   9,23 join team         request {team_id}        reply as 9,21
//   9,24 leave team        request {}               reply as 9,21
//   9,26 dismiss team      request {}               reply as 9,21
//   9,27 team fight        request {}               reply {BattleTeamFightValue}
/// <summary>
/// The player's faction: the faction list, the own faction and its buildings, and the teams of the
/// faction dungeon.
/// </summary>
public class ArmyGroupModel : Model
{
    // The building to open (1..5 for 200001..200005) and the activity module to open, when the
    // faction screen is shown from elsewhere.
    public static int ShowType;
    public static string activity_type;

    public FamilyMainValue MyFamilyData;
    public ListCollection ApplyList = new ListCollection();
    public ListCollection CopyBigTeamList = new ListCollection();
    public ListCollection CopySmallTeamList = new ListCollection();
    public int openTeamFubenID;
    // 2 while the player leaves of their own accord, else 0.
    public int isKick;
    public int page = 1;

    private int mModule = (int)CMD.CMD_MODULE.CMD_FAMILY;
    private FamilyValue mFamilyList = new FamilyValue();
    private SocketManager mSocket = SocketManager.GetInstance();

    public ArmyGroupModel()
    {
        Register(1, FamilyListCallback);
        Register(2, SearchCallback);
        Register(3, (response, request) => MarkApply(request, 1));
        Register(4, (response, request) => MarkApply(request, 0));
        Register(5, SelfFamilyCallback);
        Register(6, ApplyListCallback);
        Register(9, (response, request) => NotifyAnObserver("Change_leader_succ"));
        Register(13, (response, request) => NotifyAnObserver("Open_dynamic_succ", Rows<FamilyDynamicValue>(response)));
        Register(14, (response, request) => NotifyAnObserver("Open_family_hall", ObjectHelper.Get<FamilyHallValue>(response)));
        Register(15, (response, request) => NotifyAnObserver("Temple_succ", request["type"]));
        Register(16, FuBenCallback);
        Register(17, (response, request) => NotifyAnObserver("Open_store_fine_succ", ObjectHelper.Get<FamilyShopValue>(response)));
        Register(18, (response, request) => NotifyAnObserver("Open_store_common_succ", ObjectHelper.Get<FamilyShopValue>(response)));
        Register(19, (response, request) => NotifyAnObserver("Get_dragon_list", response));
        Register(20, (response, request) => NotifyAnObserver("Get_store_house", response));
        foreach (int cmd in new int[] { 21, 22, 23, 24, 26 })
        {
            Register(cmd, TeamCallback);
        }
        Register(27, TeamFightCallback);
    }

    // A reply reaches its callback only when its actionResult is good; else its message is shown.
    private void Register(int cmd, SocketCallback callback)
    {
        mSocket.RegisterCallback(mModule, cmd, (response, request) =>
        {
            if (ActionResult.Check(response, true))
            {
                callback(response, request);
            }
        });
    }

    private void Send(int cmd, ASObject args = null)
    {
        mSocket.PushMessage(mModule, cmd, args ?? new ASObject());
    }

    private static ListCollection Rows<T>(ASObject response, string key = "list")
    {
        object value;
        response.TryGetValue(key, out value);
        return new ListCollection(ObjectHelper.Get<List<T>>(value) ?? new List<T>());
    }

    public void CreateFamilyList()
    {
        mFamilyList = new FamilyValue();
    }

    // Shows the faction list again from its first page.
    public void GetFamilyList()
    {
        CreateFamilyList();
        page = 1;
        OnGetFamilyList(page);
    }

    public void OnGetFamilyList(object p)
    {
        Send(1, new ASObject { { "page", p } });
    }

    // A page is added to the rows already loaded, and a "more" row (id 0) follows a page that
    // brought factions.
    private void FamilyListCallback(ASObject response, ASObject request)
    {
        FamilyValue val = ObjectHelper.Get<FamilyValue>(response);
        ListCollection rows = Rows<FamilyInfoValue>(response, "listVO");
        mFamilyList.ctime = val.ctime;
        mFamilyList.spend_list = val.spend_list;
        ListCollection list = new ListCollection();
        foreach (FamilyInfoValue row in mFamilyList.listVO)
        {
            if (row.id != 0)
            {
                list.Add(row);
            }
        }
        list.AddRange(rows);
        if (rows.Count > 0)
        {
            list.Add(new FamilyInfoValue());
        }
        mFamilyList.listVO = list;
        NotifyAnObserver("Get_family_list_succ", mFamilyList);
    }

    public void OnSearchFamily(string name)
    {
        Send(2, new ASObject { { "name", name } });
    }

    // The found factions are shown in a list of their own, so the loaded list stays.
    private void SearchCallback(ASObject response, ASObject request)
    {
        FamilyValue val = new FamilyValue();
        val.ctime = mFamilyList.ctime;
        val.spend_list = mFamilyList.spend_list;
        val.listVO = Rows<FamilyInfoValue>(response, "listVO");
        NotifyAnObserver("Get_family_list_succ", val);
    }

    public void OnApplyFamily(int id)
    {
        Send(3, new ASObject { { "family_id", id } });
    }

    public void OnCancelApply(int id)
    {
        Send(4, new ASObject { { "family_id", id } });
    }

    // The row of the faction shows the application (or its cancellation).
    private void MarkApply(ASObject request, int apply)
    {
        foreach (FamilyInfoValue row in mFamilyList.listVO)
        {
            if (row.id == Convert.ToInt32(request["family_id"]))
            {
                row.apply = apply;
                mFamilyList.listVO.UpdateItem(row);
            }
        }
    }

    public void OnOpenSelfFamily()
    {
        Send(5);
    }

    private void SelfFamilyCallback(ASObject response, ASObject request)
    {
        MyFamilyData = ObjectHelper.Get<FamilyMainValue>(response);
        NotifyAnObserver("Open_family_main", MyFamilyData);
    }

    public void OnGetApplyList()
    {
        Send(6);
    }

    private void ApplyListCallback(ASObject response, ASObject request)
    {
        ApplyList = Rows<FamilyMemberInfoValue>(response);
        NotifyAnObserver("Update_flag", ApplyList.Count);
    }

    public void OnGetOutFamily()
    {
        Send(7);
    }

    public void OnForceOutFamily(int userId)
    {
        Send(8, new ASObject { { "user_id", userId } });
    }

    public void OnChangeLeader(int userId)
    {
        Send(9, new ASObject { { "user_id", userId } });
    }

    public void OnChangeFamilyPlace(ASObject args)
    {
        Send(10, args);
    }

    public void OnUpdateFamilyDesc(object text)
    {
        Send(11, new ASObject { { "desc", text } });
    }

    public void OnUpdateInnerDesc(object text)
    {
        Send(12, new ASObject { { "inner_desc", text } });
    }

    public void OnLookHistory()
    {
        Send(13);
    }

    public void OnOpenFamilyHall()
    {
        Send(14);
    }

    public void OnCallOnTemple(int type)
    {
        Send(15, new ASObject { { "type", type } });
    }

    public void OnOpenFuBen()
    {
        Send(16);
    }

    private void FuBenCallback(ASObject response, ASObject request)
    {
        FamilyFuBenValue val = ObjectHelper.Get<FamilyFuBenValue>(response);
        val.list = Rows<FamilyFubenListValue>(response);
        NotifyAnObserver("Get_fuben_succ", val);
    }

    public void OnFamilyStoreFine()
    {
        Send(17);
    }

    public void OnFamilyStoreCommon()
    {
        Send(18);
    }

    public void OnGetDragonList()
    {
        Send(19);
    }

    public void OnGetStoreHouse()
    {
        Send(20);
    }

    public void OnGetFuBenTeamInfo(object fuid)
    {
        openTeamFubenID = Convert.ToInt32(fuid);
        Send(21, new ASObject { { "fuid", fuid } });
    }

    public void OnMakeTeam(int fuid)
    {
        Send(22, new ASObject { { "fuid", fuid } });
    }

    public void OnTeamJoin(string teamId)
    {
        Send(23, new ASObject { { "team_id", teamId } });
    }

    public void OnTeamOut()
    {
        Send(24);
    }

    public void OnTeamDelete()
    {
        Send(26);
    }

    // The open teams of the stage, or the members of the player's own team.
    private void TeamCallback(ASObject response, ASObject request)
    {
        CopyBigTeamList = Rows<FamilyBigTeamValue>(response, "CopyBigTeamList");
        CopySmallTeamList = Rows<FamilySmallTeamValue>(response, "CopySmallTeamList");
        NotifyAnObserver(AppEvent.Get_copy_team);
    }

    public void OnTeamFight()
    {
        Send(27);
    }

    // The fight's result window (ArmyCopyFightWin); once its rewards are taken, the dungeon and the
    // stage's teams are asked again.
    private void TeamFightCallback(ASObject response, ASObject request)
    {
        UnityEngine.GameObject go = UnityEngine.Object.Instantiate(AssetManager.LoadAtModule("ArmyCopyFightWin", "ArmyGroup")) as UnityEngine.GameObject;
        PopupManager.AddPopup(go, true, true);
        ArmyCopyFightWin win = go.GetComponent<ArmyCopyFightWin>();
        win.eventHandler = (type, data) =>
        {
            PopupManager.RemovePopup(go);
            OnOpenFuBen();
            OnGetFuBenTeamInfo(openTeamFubenID);
        };
        win.Data = ObjectHelper.Get<BattleTeamFightValue>(response);
    }
}
