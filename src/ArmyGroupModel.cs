/*
 * Runs the client side of the faction protocol. Request methods build an ASObject and push it on
 * module 9 with their command number, and the constructor registers one callback per reply. Each
 * callback first passes the reply through ActionResult.Check, which shows the server's message on
 * failure; most callbacks change state and raise an observer event only on success. A callback
 * also gets back the request it answers, so several read the user_id, family_id, type or text from
 * it instead of from the empty reply. Shared state covers the loaded faction pages, search
 * results, own faction data, applicants and the current stage's teams.
 */
using System;
using System.Collections.Generic;
using AppDLL;

// Faction protocol (module CMD.CMD_MODULE.CMD_FAMILY = 9; 9,25 and 9,38..9,46 belong to MailModel,
// BattleTeamModel and DragonBossBattleModel). Every reply holds actionResult {result (1 = ok), msg}.
//   9,1  faction list      request {page}           reply {ctime, listVO [FamilyInfoValue], spend_list [ResourceValue]}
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
//   9,17 fine shop         request {}               reply {list [{shop_id, ctype, id, num, price (contribution)}]}
//   9,18 common shop       request {}               reply as 9,17
//   9,19 activities        request {}               reply {list}
//   9,20 warehouse         request {}               reply {list [ResourceValue]}
//   9,21 stage's teams     request {fuid}           reply {CopyBigTeamList [FamilyBigTeamValue], CopySmallTeamList [FamilySmallTeamValue]}
//   9,22 create team       request {fuid}           reply as 9,21
//   9,23 join team         request {team_id}        reply as 9,21
//   9,24 leave team        request {}               reply as 9,21
//   9,26 dismiss team      request {}               reply as 9,21
//   9,27 team fight        request {}               reply {BattleTeamFightValue}
//   9,28 create faction    request {name}           reply {} (the new family_id comes with the 2,2 push)
//   9,29 shop buy          request {shop_id}        reply {list [ResourceValue]} (the goods bought)
//   9,30 accept applicant  request {user_id}        reply {}
public class ArmyGroupModel : Model
{
    // The building to open (1..5 for 200001..200005) and the activity module to open, when the
    // faction screen is shown from elsewhere.
    public static int ShowType;
    public static string activity_type;

    /// <summary>
    /// Set only from the 9,5 reply. Later member, leader, place and text callbacks edit this same
    /// object in place instead of asking for it again, so it has to be loaded before those replies
    /// arrive.
    /// </summary>
    public FamilyMainValue MyFamilyData;
    /// <summary>
    /// Holds the applicants from the last 9,6 reply and is replaced whole each time. Its Count is
    /// what Update_flag carries, and accepting an applicant removes them from it.
    /// </summary>
    public ListCollection ApplyList = new ListCollection();
    /// <summary>
    /// The open teams and the player's team members for the current stage. Every team reply
    /// (9,21..9,24 and 9,26) replaces both lists.
    /// </summary>
    public ListCollection CopyBigTeamList = new ListCollection();
    public ListCollection CopySmallTeamList = new ListCollection();
    /// <summary>
    /// The stage last asked for by OnGetFuBenTeamInfo, kept so that after a fight the result window
    /// can ask for the same stage's teams again.
    /// </summary>
    public int openTeamFubenID;
    // 2 while the player leaves of their own accord, else 0.
    public int isKick;
    /// <summary>
    /// Starts at 1, and GetFamilyList sets it back to 1 before asking for that first page.
    /// </summary>
    public int page = 1;

    /// <summary>
    /// Module 9, the first number of every request pushed and every callback registered here.
    /// </summary>
    private int mModule = (int)CMD.CMD_MODULE.CMD_FAMILY;
    /// <summary>
    /// Accumulated faction pages, ending in a more row after any page that brought factions.
    /// CreateFamilyList replaces it with an empty value, so a fresh listing does not append to old
    /// rows.
    /// </summary>
    private FamilyValue mFamilyList = new FamilyValue();
    /// <summary>
    /// Rows of the last 9,2 reply, kept apart from the pages so that MarkApply also updates the
    /// application state of rows shown by a search.
    /// </summary>
    private ListCollection mSearchList = new ListCollection();
    private SocketManager mSocket = SocketManager.GetInstance();

    /// <summary>
    /// Commands 21, 22, 23, 24 and 26 share TeamCallback because their replies hold the same two
    /// lists; command 25 is not registered here.
    /// </summary>
    public ArmyGroupModel()
    {
        mSocket.RegisterCallback(mModule, 1, FamilyListCallback, true);
        mSocket.RegisterCallback(mModule, 2, SearchCallback, true);
        mSocket.RegisterCallback(mModule, 3, ApplyCallback, true);
        mSocket.RegisterCallback(mModule, 4, CancelApplyCallback, true);
        mSocket.RegisterCallback(mModule, 5, SelfFamilyCallback, true);
        mSocket.RegisterCallback(mModule, 6, ApplyListCallback, true);
        mSocket.RegisterCallback(mModule, 7, GetOutFamilyCallback, true);
        mSocket.RegisterCallback(mModule, 8, ForceOutCallback, true);
        mSocket.RegisterCallback(mModule, 9, ChangeLeaderCallback, true);
        mSocket.RegisterCallback(mModule, 10, ChangePlaceCallback, true);
        mSocket.RegisterCallback(mModule, 11, FamilyDescCallback, true);
        mSocket.RegisterCallback(mModule, 12, InnerDescCallback, true);
        mSocket.RegisterCallback(mModule, 13, HistoryCallback, true);
        mSocket.RegisterCallback(mModule, 14, FamilyHallCallback, true);
        mSocket.RegisterCallback(mModule, 15, TempleCallback, true);
        mSocket.RegisterCallback(mModule, 16, FuBenCallback, true);
        mSocket.RegisterCallback(mModule, 17, StoreFineCallback, true);
        mSocket.RegisterCallback(mModule, 18, StoreCommonCallback, true);
        mSocket.RegisterCallback(mModule, 19, DragonListCallback, true);
        mSocket.RegisterCallback(mModule, 20, StoreHouseCallback, true);
        mSocket.RegisterCallback(mModule, 21, TeamCallback, true);
        mSocket.RegisterCallback(mModule, 22, TeamCallback, true);
        mSocket.RegisterCallback(mModule, 23, TeamCallback, true);
        mSocket.RegisterCallback(mModule, 24, TeamCallback, true);
        mSocket.RegisterCallback(mModule, 26, TeamCallback, true);
        mSocket.RegisterCallback(mModule, 27, TeamFightCallback, true);
        mSocket.RegisterCallback(mModule, 28, CreateFamilyCallback, true);
        mSocket.RegisterCallback(mModule, 29, BuyStoreCallback, true);
        mSocket.RegisterCallback(mModule, 30, AcceptApplyCallback, true);
    }

    /// <summary>
    /// Turns the list under key into a ListCollection of T. A missing or null key gives an empty
    /// collection, never null, so callers can count or loop over the result without checks.
    /// </summary>
    private static ListCollection Rows<T>(ASObject response, string key)
    {
        ListCollection rows = new ListCollection();
        if (response.ContainsKey(key) && response[key] != null)
        {
            rows.AddRange(ObjectHelper.Get<List<T>>(response[key]));
        }
        return rows;
    }

    /// <summary>
    /// Finds the own faction's member whose user_id matches the one sent in the request, converting
    /// the boxed request value with Convert.ToInt32. Returns null when no member matches.
    /// </summary>
    private FamilyMemberInfoValue GetMember(ASObject request)
    {
        foreach (FamilyMemberInfoValue member in MyFamilyData.members)
        {
            if (member.user_id == Convert.ToInt32(request["user_id"]))
            {
                return member;
            }
        }
        return null;
    }

    /// <summary>
    /// Drops every loaded page, so the next FamilyListCallback builds the list from empty.
    /// </summary>
    public void CreateFamilyList()
    {
        mFamilyList = new FamilyValue();
    }

    // Shows the faction list again from its first page.
    public void GetFamilyList()
    {
        // The list is cleared before the request is sent; without this, the first page would be
        // appended after the old rows.
        CreateFamilyList();
        page = 1;
        OnGetFamilyList(page);
    }

    /// <summary>
    /// Sends p as given and leaves the page field unchanged, so a caller asking for a later page
    /// passes that number itself.
    /// </summary>
    public void OnGetFamilyList(object p)
    {
        ASObject request = new ASObject();
        request["page"] = p;
        mSocket.PushMessage(mModule, 1, request);
    }

    // A page is added to the rows already loaded, and a "more" row (id 0) follows a page that
    // brought factions.
    private void FamilyListCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // ctime and spend_list come from the mapped reply. The rows come through Rows, so an
            // empty page gives a count of zero rather than null.
            FamilyValue val = ObjectHelper.Get<FamilyValue>(response);
            ListCollection rows = Rows<FamilyInfoValue>(response, "listVO");
            mFamilyList.ctime = val.ctime;
            mFamilyList.spend_list = val.spend_list;
            ListCollection list = new ListCollection();
            // Old more rows (id 0) are dropped before new rows are appended, so the button never
            // stays in the middle of the list. For example, page 1 with 10 factions gives 10 rows
            // plus a more row. Page 2 with 10 more gives 20 rows and one more row. An empty page 3
            // leaves the 20 rows and no more row.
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
    }

    public void OnSearchFamily(string name)
    {
        ASObject request = new ASObject();
        request["name"] = name;
        mSocket.PushMessage(mModule, 2, request);
    }

    // The found factions are shown in a list of their own, so the loaded list stays.
    private void SearchCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            mSearchList = Rows<FamilyInfoValue>(response, "listVO");
            FamilyValue val = new FamilyValue();
            // The search result reuses the fee data of the loaded list and is raised with the same
            // event as a page reply, while mFamilyList itself stays untouched.
            val.ctime = mFamilyList.ctime;
            val.spend_list = mFamilyList.spend_list;
            val.listVO = mSearchList;
            NotifyAnObserver("Get_family_list_succ", val);
        }
    }

    public void OnApplyFamily(int id)
    {
        ASObject request = new ASObject();
        request["family_id"] = id;
        mSocket.PushMessage(mModule, 3, request);
    }

    public void OnCancelApply(int id)
    {
        ASObject request = new ASObject();
        request["family_id"] = id;
        mSocket.PushMessage(mModule, 4, request);
    }

    private void ApplyCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // On success, the faction's row in both lists is marked as applied (1), using the
            // family_id the request carried.
            MarkApply(mFamilyList.listVO, request, 1);
            MarkApply(mSearchList, request, 1);
        }
    }

    private void CancelApplyCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Cancelling sets apply back to 0 in both lists, which makes ArmyGroupItemRenderer
            // label the button Apply again.
            MarkApply(mFamilyList.listVO, request, 0);
            MarkApply(mSearchList, request, 0);
        }
    }

    // The row of the faction, in the loaded list and in the search results, shows the application
    // (or its cancellation).
    private void MarkApply(ListCollection list, ASObject request, int apply)
    {
        // All rows with that id are changed, not only the first, and each changed row is handed to
        // UpdateItem.
        foreach (FamilyInfoValue row in list)
        {
            if (row.id == Convert.ToInt32(request["family_id"]))
            {
                row.apply = apply;
                list.UpdateItem(row);
            }
        }
    }

    public void OnCreateFamily(string name)
    {
        ASObject request = new ASObject();
        request["name"] = name;
        mSocket.PushMessage(mModule, 28, request);
    }

    // The new faction opens as a joined one does.
    private void CreateFamilyCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // The reply is empty, so the new faction's data is fetched with 9,5, whose reply
            // raises Open_family_main.
            OnOpenSelfFamily();
        }
    }

    public void OnOpenSelfFamily()
    {
        mSocket.PushMessage(mModule, 5);
    }

    private void SelfFamilyCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Replaces MyFamilyData with a new object, so edits that earlier callbacks made to the
            // old object are not carried over.
            MyFamilyData = ObjectHelper.Get<FamilyMainValue>(response);
            NotifyAnObserver("Open_family_main", MyFamilyData);
        }
    }

    public void OnGetApplyList()
    {
        mSocket.PushMessage(mModule, 6);
    }

    private void ApplyListCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            ApplyList = Rows<FamilyMemberInfoValue>(response, "list");
            // The event carries the number of applicants, which is 0 when the reply had no list.
            NotifyAnObserver("Update_flag", ApplyList.Count);
        }
    }

    public void OnAcceptApply(int userId)
    {
        ASObject request = new ASObject();
        request["user_id"] = userId;
        mSocket.PushMessage(mModule, 30, request);
    }

    // The applicant leaves the applications and joins the members.
    private void AcceptApplyCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Only the first matching applicant moves. The loop stops right after Remove, so it
            // does not continue over the collection it has just changed. If nothing matches,
            // nothing moves, but Update_flag is still raised with the count.
            foreach (FamilyMemberInfoValue member in ApplyList)
            {
                if (member.user_id == Convert.ToInt32(request["user_id"]))
                {
                    ApplyList.Remove(member);
                    MyFamilyData.members.Add(member);
                    break;
                }
            }
            NotifyAnObserver("Update_flag", ApplyList.Count);
        }
    }

    public void OnGetOutFamily()
    {
        mSocket.PushMessage(mModule, 7);
    }

    private void GetOutFamilyCallback(ASObject response, ASObject request)
    {
        // Only a failed quit changes state here, setting isKick back to 0; a successful quit
        // leaves the model as it is.
        if (!ActionResult.Check(response, true))
        {
            isKick = 0;
        }
    }

    public void OnForceOutFamily(int userId)
    {
        ASObject request = new ASObject();
        request["user_id"] = userId;
        mSocket.PushMessage(mModule, 8, request);
    }

    private void ForceOutCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Removes the member named by the sent user_id from the local list, then raises the
            // same event as a leader change.
            MyFamilyData.members.Remove(GetMember(request));
            NotifyAnObserver("Change_leader_succ");
        }
    }

    public void OnChangeLeader(int userId)
    {
        ASObject request = new ASObject();
        request["user_id"] = userId;
        mSocket.PushMessage(mModule, 9, request);
    }

    private void ChangeLeaderCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // The current leader (place 1) is set to 0 first and the new leader to 1 afterwards;
            // in the other order, the loop would also reset the new leader. The old leader becomes
            // a plain member, not a vice.
            foreach (FamilyMemberInfoValue member in MyFamilyData.members)
            {
                if (member.family_place == 1)
                {
                    member.family_place = 0;
                }
            }
            GetMember(request).family_place = 1;
            NotifyAnObserver("Change_leader_succ");
        }
    }

    public void OnChangeFamilyPlace(ASObject args)
    {
        // args is sent unchanged and must carry type and user_id, because ChangePlaceCallback
        // reads both back from it.
        mSocket.PushMessage(mModule, 10, args);
    }

    private void ChangePlaceCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            FamilyMemberInfoValue member = GetMember(request);
            // The type is unboxed as int, so args has to hold it as an int. Type 1 makes the
            // member a vice (place 2), and any other type makes them a plain member (place 0).
            if ((int)request["type"] == 1)
            {
                member.family_place = 2;
            }
            else
            {
                member.family_place = 0;
            }
            NotifyAnObserver("Change_leader_succ");
        }
    }

    public void OnUpdateFamilyDesc(object text)
    {
        ASObject request = new ASObject();
        request["desc"] = text;
        mSocket.PushMessage(mModule, 11, request);
    }

    private void FamilyDescCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // The reply is empty, so the sent text is written into the held data and
            // Open_family_main is raised again with it.
            MyFamilyData.familyInfo.desc = (string)request["desc"];
            NotifyAnObserver("Open_family_main", MyFamilyData);
        }
    }

    public void OnUpdateInnerDesc(object text)
    {
        ASObject request = new ASObject();
        request["inner_desc"] = text;
        mSocket.PushMessage(mModule, 12, request);
    }

    private void InnerDescCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Works like the declaration: the sent notice text goes into familyInfo.inner_desc
            // before the same event is raised.
            MyFamilyData.familyInfo.inner_desc = (string)request["inner_desc"];
            NotifyAnObserver("Open_family_main", MyFamilyData);
        }
    }

    public void OnLookHistory()
    {
        mSocket.PushMessage(mModule, 13);
    }

    private void HistoryCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Rows turns an absent list into an empty collection, so the event always carries a
            // list.
            NotifyAnObserver("Open_dynamic_succ", Rows<FamilyDynamicValue>(response, "list"));
        }
    }

    public void OnOpenFamilyHall()
    {
        mSocket.PushMessage(mModule, 14);
    }

    private void FamilyHallCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("Open_family_hall", ObjectHelper.Get<FamilyHallValue>(response));
        }
    }

    public void OnCallOnTemple(int type)
    {
        ASObject request = new ASObject();
        request["type"] = type;
        mSocket.PushMessage(mModule, 15, request);
    }

    private void TempleCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // The event carries the worship type from the request, since the reply holds nothing
            // else.
            NotifyAnObserver("Temple_succ", request["type"]);
        }
    }

    public void OnOpenFuBen()
    {
        mSocket.PushMessage(mModule, 16);
    }

    private void FuBenCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            FamilyFuBenValue val = ObjectHelper.Get<FamilyFuBenValue>(response);
            // list is set again through Rows, so observers get a ListCollection (empty when the
            // reply had none) instead of what the mapping produced.
            val.list = Rows<FamilyFubenListValue>(response, "list");
            NotifyAnObserver("Get_fuben_succ", val);
        }
    }

    public void OnFamilyStoreFine()
    {
        mSocket.PushMessage(mModule, 17);
    }

    private void StoreFineCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("Open_store_fine_succ", ObjectHelper.Get<FamilyShopValue>(response));
        }
    }

    public void OnFamilyStoreCommon()
    {
        mSocket.PushMessage(mModule, 18);
    }

    private void StoreCommonCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("Open_store_common_succ", ObjectHelper.Get<FamilyShopValue>(response));
        }
    }

    public void OnBuyStoreGoods(object shopId)
    {
        ASObject request = new ASObject();
        request["shop_id"] = shopId;
        mSocket.PushMessage(mModule, 29, request);
    }

    private void BuyStoreCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Shows the bought goods in a reward popup; nothing in the model changes.
            RewardPopup.Show(Rows<ResourceValue>(response, "list"), null, string.Empty);
        }
    }

    public void OnGetDragonList()
    {
        mSocket.PushMessage(mModule, 19);
    }

    private void DragonListCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Passes on the raw reply object without mapping it.
            NotifyAnObserver("Get_dragon_list", response);
        }
    }

    public void OnGetStoreHouse()
    {
        mSocket.PushMessage(mModule, 20);
    }

    private void StoreHouseCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            NotifyAnObserver("Get_store_house", Rows<ResourceValue>(response, "list"));
        }
    }

    public void OnGetFuBenTeamInfo(object fuid)
    {
        // The stage id is stored before the request so TeamFightCallback can ask for it again.
        // Convert.ToInt32 accepts a boxed number or a numeric string.
        openTeamFubenID = Convert.ToInt32(fuid);
        ASObject request = new ASObject();
        request["fuid"] = fuid;
        mSocket.PushMessage(mModule, 21, request);
    }

    public void OnMakeTeam(int fuid)
    {
        ASObject request = new ASObject();
        request["fuid"] = fuid;
        mSocket.PushMessage(mModule, 22, request);
    }

    public void OnTeamJoin(string teamId)
    {
        ASObject request = new ASObject();
        request["team_id"] = teamId;
        mSocket.PushMessage(mModule, 23, request);
    }

    public void OnTeamOut()
    {
        mSocket.PushMessage(mModule, 24);
    }

    public void OnTeamDelete()
    {
        mSocket.PushMessage(mModule, 26);
    }

    // The open teams of the stage, or the members of the player's own team.
    private void TeamCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            // Both lists are replaced, not merged, on every team reply; a missing key gives an
            // empty list rather than keeping the old rows.
            CopyBigTeamList = Rows<FamilyBigTeamValue>(response, "CopyBigTeamList");
            CopySmallTeamList = Rows<FamilySmallTeamValue>(response, "CopySmallTeamList");
            NotifyAnObserver(AppEvent.Get_copy_team);
        }
    }

    public void OnTeamFight()
    {
        mSocket.PushMessage(mModule, 27);
    }

    // The fight's result window (ArmyCopyFightWin); once its rewards are taken, the dungeon and the
    // stage's teams are asked again.
    private void TeamFightCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true))
        {
            UnityEngine.GameObject go = UnityEngine.Object.Instantiate(AssetManager.LoadAtModule("ArmyCopyFightWin", "ArmyGroup")) as UnityEngine.GameObject;
            PopupManager.AddPopup(go, true, true);
            ArmyCopyFightWin win = go.GetComponent<ArmyCopyFightWin>();
            // Any event the window raises closes it and asks again for the dungeon (9,16) and for
            // the teams of the stage in openTeamFubenID.
            win.eventHandler = delegate(string type, object data)
            {
                PopupManager.RemovePopup(go);
                OnOpenFuBen();
                OnGetFuBenTeamInfo(openTeamFubenID);
            };
            win.Data = ObjectHelper.Get<BattleTeamFightValue>(response);
        }
    }
}
