using UnityEngine;

/// <summary>
/// The map of a story dungeon ("DungeonMap"): for each shown node a DungeonNodeDifficulty card per
/// difficulty ("Nodes/Node<i>/<difficulty>"), the chapter's star boxes ("Reward/Box<i>"), "GoBack"
/// and "Next" (the next chapter, once open). Fights, sweeps and boxes are DungeonModel's requests.
/// </summary>
public class DungeonMapController : Controller
{
    public EventHandler nextDungeonEventHandler;
    public EventHandler exitDungeonMapEventHandler;
    public VoidEventHandler onValidate;

    private FubenDungeonListVO mData;
    private DungeonModel mModel;
    private int mBoxIndex;

    private void Awake()
    {
        mModel = ModelManager.GetModel<DungeonModel>();
        mModel.AddObserver("GetDungeonStarReward", OnStarReward);
        mModel.AddObserver("QuickBattleRewardResult", OnRefresh);
        mModel.AddObserver("DungeonTopupCleanResult", OnRefresh);
        UIEventListener.Get(UnityHelper.GetObject(transform, "GoBack")).onClick = OnGoBack;
        UIEventListener.Get(UnityHelper.GetObject(transform, "Next")).onClick = OnNext;
    }

    protected override void OnDestroy()
    {
        mModel.RemoveObserver("GetDungeonStarReward", OnStarReward);
        mModel.RemoveObserver("QuickBattleRewardResult", OnRefresh);
        mModel.RemoveObserver("DungeonTopupCleanResult", OnRefresh);
    }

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
        for (int i = 0; i < nodes.childCount; i++)
        {
            nodes.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < mData.npc_info.Length; i++)
        {
            DungeonNpcArmyInfoVO npc = mData.npc_info[i];
            if (npc.show == 1)
            {
                ShowNode(nodes.Find("Node" + i), npc);
            }
        }

        string[] starLevel = xmlDungeon.star_level.Split(',');
        for (int i = 0; i < starLevel.Length; i++)
        {
            int index = i;
            GameObject box = UnityHelper.GetObject(transform, "Reward/Box" + i);
            UnityHelper.GetLabel(box, "Label").text = starLevel[i];
            box.GetComponent<UIButton>().isEnabled = mData.change[i] == 1;
            UIEventListener.Get(box).onClick = delegate { OnBox(index, int.Parse(starLevel[index])); };
        }

        FubenDungeonListVO next = mModel.GetDungeonData(xmlDungeon.next_dungeon);
        UnityHelper.GetObject(transform, "Next").SetActive(next != null && next.is_open == 1);

        if (onValidate != null)
        {
            onValidate();
        }
    }

    // A difficulty is open once the one below it is beaten (degree is the best beaten).
    private void ShowNode(Transform node, DungeonNpcArmyInfoVO npc)
    {
        XmlStronghold xmlNode = XmlModel.Get<XmlStronghold>(npc.npc_id);
        node.gameObject.SetActive(true);
        UnityHelper.GetLabel(node, "Name").text = xmlNode.name;
        for (int difficulty = 1; difficulty <= 3; difficulty++)
        {
            NodeDifficultyData data = new NodeDifficultyData();
            data.difficultyId = difficulty;
            data.getStarDesc = xmlNode.name;
            data.soulNum = xmlNode.general_soul;
            data.silverNum = xmlNode.coins;
            data.isBeat = npc.degree >= difficulty;
            data.isOpen = difficulty <= npc.degree + 1;
            data.isDisplay = true;
            data.fightCount = xmlNode.fight_times - npc.fight;

            DungeonNodeDifficulty card = UnityHelper.Get<DungeonNodeDifficulty>(node, difficulty.ToString());
            card.eventHandler = delegate(string type, object id) { OnCardEvent(npc.npc_id, type, (int)id); };
            card.Data = data;
            card.CommitData();
        }
    }

    private void OnCardEvent(int npcId, string type, int difficulty)
    {
        if (type == "Common_Fight")
        {
            mModel.DoChallengeNpc(difficulty, npcId);
        }
        else if (type == "MopUp")
        {
            mModel.DoQuickBattle(difficulty, npcId);
        }
    }

    private void OnBox(int index, int stars)
    {
        if (mData.change[index] == 1)
        {
            mBoxIndex = index;
            mModel.DoGetStarReward(stars);
        }
    }

    private void OnStarReward(object data)
    {
        mModel.UpdateBoxRewardData(mBoxIndex, "GetBoxReward");
    }

    private void OnRefresh(object data)
    {
        CommitData();
    }

    private void OnGoBack(GameObject go)
    {
        gameObject.SetActive(false);
        exitDungeonMapEventHandler(mData.dungeon_id);
    }

    private void OnNext(GameObject go)
    {
        nextDungeonEventHandler(XmlModel.Get<XmlDungeon>(mData.dungeon_id).next_dungeon);
    }
}
