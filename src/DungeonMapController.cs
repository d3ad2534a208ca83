/*
 * Setting Data stores the chapter and CommitData redraws from it: title, star count, one node per
 * shown npc, the three star boxes and the Next button, then onValidate. The difficulty, box-reward
 * and ranking panels are instantiated under this object on first use and kept. Requests go through
 * DungeonModel, whose notifications, subscribed in Awake and dropped in OnDestroy, show rewards or
 * redraw. mNpcId and mBoxIndex remember the open node and box, so fights, sweeps and claims act on
 * them. GoBack and Next report a dungeon id through the two handlers.
 */
using UnityEngine;

/// <summary>
/// A story dungeon's map: a CpointSprite per node opening its difficulties (DungeonFightSelect), star boxes
/// opening their rewards (DungeonBoxReward), "Rank" (the star ranking), "GoBack" and "Next".
/// </summary>
public class DungeonMapController : Controller
{
    public EventHandler nextDungeonEventHandler;
    public EventHandler exitDungeonMapEventHandler;
    public VoidEventHandler onValidate;

    /// <summary>
    /// Box names pair with star_level's values by position: the first value labels CopperBox, the
    /// second SilverBox, the third GoldBox.
    /// </summary>
    private static string[] BOXES = new string[] { "CopperBox", "SilverBox", "GoldBox" };

    private FubenDungeonListVO mData;
    private DungeonModel mModel;
    private GameObject mFightSelect;
    private GameObject mBoxReward;
    private GameObject mRankList;
    private int mNpcId;
    private int mBoxIndex;

    private void Awake()
    {
        mModel = ModelManager.GetModel<DungeonModel>();
        mModel.AddObserver("GetDungeonStarReward", OnStarReward);
        mModel.AddObserver("QuickBattleRewardResult", OnQuickBattleReward);
        mModel.AddObserver("DungeonFightExtraResult", OnFightExtraReward);
        mModel.AddObserver("DungeonTopupCleanResult", OnRefresh);
        mModel.AddObserver("DungeonRankListResult", OnRankListResult);
        UIEventListener.Get(UnityHelper.GetObject(transform, "Rank")).onClick = OnRank;
        UIEventListener.Get(UnityHelper.GetObject(transform, "GoBack")).onClick = OnGoBack;
        UIEventListener.Get(UnityHelper.GetObject(transform, "Next")).onClick = OnNext;
        for (int i = 0; i < BOXES.Length; i++)
        {
            // Each pass copies i, so every delegate keeps its own box index rather than the loop's
            // final value.
            int index = i;
            EventDelegate.Add(UnityHelper.GetButton(transform, "Reward/" + BOXES[i]).onClick, delegate { OnBox(index); });
        }
    }

    protected override void OnDestroy()
    {
        mModel.RemoveObserver("GetDungeonStarReward", OnStarReward);
        mModel.RemoveObserver("QuickBattleRewardResult", OnQuickBattleReward);
        mModel.RemoveObserver("DungeonFightExtraResult", OnFightExtraReward);
        mModel.RemoveObserver("DungeonTopupCleanResult", OnRefresh);
        mModel.RemoveObserver("DungeonRankListResult", OnRankListResult);
    }

    /// <summary>
    /// Setting Data redraws the map at once.
    /// </summary>
    public FubenDungeonListVO Data
    {
        set
        {
            mData = value;
            CommitData();
        }
    }

    private void CommitData()
    {
        XmlDungeon xmlDungeon = XmlModel.Get<XmlDungeon>(mData.dungeon_id);
        UnityHelper.GetLabel(transform, "Title").text = xmlDungeon.name;
        UnityHelper.GetLabel(transform, "Stars").text = mData.cur_star + "/" + mData.all_stars;

        Transform nodes = transform.Find("Nodes");
        // Every node is hidden first, so nodes of an earlier chapter or of npcs no longer shown do
        // not stay visible.
        for (int i = 0; i < nodes.childCount; i++)
        {
            nodes.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < mData.npc_info.Length; i++)
        {
            DungeonNpcArmyInfoVO npc = mData.npc_info[i];
            if (npc.show == 1)
            {
                // Node i of the prefab stands for npc_info[i]; npc is declared inside the loop, so
                // each click delegate keeps its own npc_id.
                CpointSprite node = UnityHelper.Get<CpointSprite>(nodes, "Node" + i);
                node.gameObject.SetActive(true);
                UnityHelper.GetLabel(node, "Name").text = XmlModel.Get<XmlStronghold>(npc.npc_id).name;
                UIEventListener.Get(node.gameObject).onClick = delegate { ShowFightSelect(npc.npc_id); };
            }
        }
        // An open difficulty panel is redrawn for the same npc, so its counts follow the new data.
        if (mFightSelect != null && mFightSelect.activeSelf)
        {
            ShowFightSelect(mNpcId);
        }

        // star_level is a comma list such as "10,20,30"; each value labels a box and is what
        // OnGetReward claims.
        string[] starLevel = xmlDungeon.star_level.Split(',');
        for (int i = 0; i < starLevel.Length; i++)
        {
            GameObject box = UnityHelper.GetObject(transform, "Reward/" + BOXES[i]);
            UnityHelper.GetLabel(box, "Label").text = starLevel[i];
            // change[i] equal to 1 enables box i; any other value disables it.
            box.GetComponent<UIButton>().isEnabled = mData.change[i] == 1;
        }

        FubenDungeonListVO next = mModel.GetDungeonData(xmlDungeon.next_dungeon);
        // Next shows only when the model has the following chapter and it is open (is_open 1).
        UnityHelper.GetObject(transform, "Next").SetActive(next != null && next.is_open == 1);

        if (onValidate != null)
        {
            onValidate();
        }
    }

    // A difficulty is open once the one below it is beaten (degree is the best beaten).
    private void ShowFightSelect(int npcId)
    {
        if (mFightSelect == null)
        {
            mFightSelect = Instantiate(AssetManager.LoadAtModule("DungeonFightSelect", "Dungeon")) as GameObject;
            mFightSelect.transform.parent = transform;
            mFightSelect.transform.localScale = Vector3.one;
            UIEventListener.Get(UnityHelper.GetObject(mFightSelect, "Close")).onClick = OnCloseFightSelect;
        }
        mFightSelect.SetActive(true);
        mNpcId = npcId;

        DungeonNpcArmyInfoVO npc = null;
        // The loop keeps the last entry whose npc_id matches.
        for (int i = 0; i < mData.npc_info.Length; i++)
        {
            if (mData.npc_info[i].npc_id == npcId)
            {
                npc = mData.npc_info[i];
            }
        }
        XmlStronghold xmlNode = XmlModel.Get<XmlStronghold>(npcId);
        for (int difficulty = 1; difficulty <= 3; difficulty++)
        {
            NodeDifficultyData data = new NodeDifficultyData();
            data.difficultyId = difficulty;
            data.getStarDesc = xmlNode.name;
            data.soulNum = xmlNode.general_soul;
            data.silverNum = xmlNode.coins;
            data.isBeat = npc.degree >= difficulty;
            // With degree 1, difficulty 1 is beaten and open, 2 is open but not beaten, and 3 is
            // closed.
            data.isOpen = difficulty <= npc.degree + 1;
            data.isDisplay = true;
            // Attempts left are fight_times less the fights made, e.g. 5 - 2 = 3.
            data.fightCount = xmlNode.fight_times - npc.fight;

            // Cards are children named 0, 1 and 2, for difficulties 1 to 3.
            DungeonNodeDifficulty card = UnityHelper.Get<DungeonNodeDifficulty>(mFightSelect, "NodeFightSelect/" + (difficulty - 1));
            card.eventHandler = OnCardEvent;
            card.Data = data;
            card.CommitData();
        }
    }

    private void OnCardEvent(string type, object difficulty)
    {
        if (type == "Common_Fight")
        {
            // The card sends its difficulty as data; fights and sweeps both use mNpcId, the node
            // opened last.
            mModel.DoChallengeNpc((int)difficulty, mNpcId);
        }
        else if (type == "MopUp")
        {
            mModel.DoQuickBattle((int)difficulty, mNpcId);
        }
    }

    private void OnCloseFightSelect(GameObject go)
    {
        mFightSelect.SetActive(false);
    }

    // The box's rewards come from its column of the chapter's row; GetReward claims them.
    private void OnBox(int index)
    {
        mBoxIndex = index;
        if (mBoxReward == null)
        {
            mBoxReward = Instantiate(AssetManager.LoadAtModule("DungeonBoxReward", "Dungeon")) as GameObject;
            mBoxReward.transform.parent = transform;
            mBoxReward.transform.localScale = Vector3.one;
            UnityHelper.Get<UIListContent>(mBoxReward, "List").ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
            EventDelegate.Add(UnityHelper.GetButton(mBoxReward, "GetReward").onClick, OnGetReward);
            UIEventListener.Get(UnityHelper.GetObject(mBoxReward, "Close")).onClick = OnCloseBoxReward;
        }
        mBoxReward.SetActive(true);
        // The list below shows mGeneralDungeonBoxReward as it stands once this call returns.
        mModel.OpenDungeonBoxReward(XmlModel.Get<XmlDungeon>(mData.dungeon_id).star_reward[index], index);
        UnityHelper.Get<UIListContent>(mBoxReward, "List").DataProvider = ToGoods(mModel.mGeneralDungeonBoxReward);
    }

    private void OnGetReward()
    {
        string[] starLevel = XmlModel.Get<XmlDungeon>(mData.dungeon_id).star_level.Split(',');
        // The claim sends the box's star value, not its index: index 1 with "10,20,30" sends 20.
        mModel.DoGetStarReward(int.Parse(starLevel[mBoxIndex]));
    }

    private void OnCloseBoxReward(GameObject go)
    {
        mBoxReward.SetActive(false);
    }

    private void OnStarReward(object data)
    {
        if (mBoxReward != null)
        {
            mBoxReward.SetActive(false);
        }
        // mBoxIndex names the box opened last, the one just claimed.
        mModel.UpdateBoxRewardData(mBoxIndex, "GetBoxReward");
    }

    // A sweep's silver, soul and exp, then its items and lucky drops.
    private void OnQuickBattleReward(object data)
    {
        ListCollection list = new ListCollection();
        // AddResource skips amounts that are not above zero.
        AddResource(list, 99901, mModel.mMopUpReward.silverNum);
        AddResource(list, 99903, mModel.mMopUpReward.soulNum);
        AddResource(list, 99911, mModel.mMopUpReward.expNum);
        foreach (object item in ToGoods(mModel.mMopUpReward.itemList))
        {
            list.Add(item);
        }
        // Extra drops from mExtraReward come after the sweep's own items.
        foreach (object item in ToGoods(mModel.mExtraReward))
        {
            list.Add(item);
        }
        RewardPopup.Show(list);
        // Redraws from mData, which also redraws an open difficulty panel.
        CommitData();
    }

    private void OnFightExtraReward(object data)
    {
        ListCollection list = ToGoods(mModel.mExtraReward);
        // An empty extra list shows no popup.
        if (list.Count > 0)
        {
            RewardPopup.Show(list);
        }
    }

    private static void AddResource(ListCollection list, int id, int num)
    {
        if (num > 0)
        {
            ResourceValue res = new ResourceValue();
            // These resources all go out with bid 9 and their own id.
            res.bid = 9;
            res.id = id;
            res.num = num;
            list.Add(res.ToValueByBID());
        }
    }

    private static ListCollection ToGoods(System.Collections.IList items)
    {
        ListCollection list = new ListCollection();
        // A null list gives an empty collection; each entry is read as an ItemValue, its type
        // becoming bid and its count num.
        for (int i = 0; items != null && i < items.Count; i++)
        {
            ItemValue item = (ItemValue)items[i];
            ResourceValue res = new ResourceValue();
            res.bid = item.type;
            res.id = item.id;
            res.num = item.count;
            list.Add(res.ToValueByBID());
        }
        return list;
    }

    private void OnRefresh(object data)
    {
        CommitData();
    }

    private void OnRank(GameObject go)
    {
        // The panel is created once; it gets its data only when the ranking reply reaches
        // OnRankListResult.
        if (mRankList == null)
        {
            mRankList = Instantiate(AssetManager.LoadAtModule("RankController", "Dungeon")) as GameObject;
            mRankList.transform.parent = transform;
            mRankList.transform.localScale = Vector3.one;
        }
        mModel.DoRankList();
    }

    private void OnRankListResult(object data)
    {
        // The notification's data, an int, becomes the type of the self rank info before it is
        // shown.
        mModel.mSelfRankInfo.type = (int)data;
        mRankList.GetComponent<RankController>().Data = mModel.mSelfRankInfo;
    }

    private void OnGoBack(GameObject go)
    {
        gameObject.SetActive(false);
        // The map hides itself before reporting the dungeon id to the exit handler.
        exitDungeonMapEventHandler(mData.dungeon_id);
    }

    private void OnNext(GameObject go)
    {
        // Hands on the next chapter's id while the map stays active.
        nextDungeonEventHandler(XmlModel.Get<XmlDungeon>(mData.dungeon_id).next_dungeon);
    }
}
