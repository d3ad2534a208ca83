/*
 * Shows a scrolling preview of boss damage rewards. Start shrinks the popup frame and the scroll
 * panel's clip area by 80 pixels, places a description label, and creates the row list. CommitData
 * rebuilds the rows from every XmlBoss record: it first destroys the previous rows, then stacks
 * new renderer instances downward by an offset that grows with each record's damage tiers. mGame
 * is created in Start, and CommitData depends on it.
 */
using System.Collections.Generic;
using UnityEngine;


public class DragonBossBattleReward : UIScriptBehaviour
{
    private UILabel mTittle;    // 标题
    private UIButton mBtnClose;
    private UIPanel mPnlReward;
    private Transform mListContent;     // 拖动的内容

    /// <summary>
    /// Rows made by the last CommitData, kept so the next rebuild can destroy them.
    /// </summary>
    private List<GameObject> mGame;

    private UILabel mLblDesc;

    protected override void Start()
    {
        InitView(transform);

        mTittle.text = "Reward Preview";
        mTittle.MakePixelPerfect();

        UISprite sprite = UnityHelper.GetSprite(transform, "Popup/Sprite");
        sprite.height -= 80;
        // Shrinks the frame by 80 and moves it down by 40.
        sprite.transform.localPosition = new Vector3(0, sprite.transform.localPosition.y - 40);

        Vector4 region = mPnlReward.baseClipRegion;
        // NGUI clip regions hold the centre in x,y and the size in z,w. A 600-high panel gives w
        // 520 and y -260, so the clip area starts at the panel origin and extends downward.
        region.w = mPnlReward.height - 80;
        region.y = -region.w / 2;
        mPnlReward.baseClipRegion = region;
        mPnlReward.transform.localPosition = new Vector3(0, mPnlReward.transform.localPosition.y - 80, 0);

        mLblDesc = UnityHelper.GetLabel(transform, "Popup/Label");
        mLblDesc.transform.localPosition = new Vector3(0, 320);
        mLblDesc.text = "[FFF000]Damage dealt to the Dragonlord by your faction is，After the end of the event, rewards will be converted by ratio.，Store in Faction Warehouse，Distribute by the faction leader";

        // GetComponentInChildren also checks the object itself, so this returns the panel's own
        // transform, and rows are parented directly to the scroll panel.
        mListContent = mPnlReward.GetComponentInChildren<Transform>();
        mGame = new List<GameObject>();
        base.Start();
    }

    protected void InitView(Transform go)
    {
        mTittle = UnityHelper.GetLabel(go, "Popup/Tittle/Label");
        mTittle.text = string.Empty;
        UISprite background = UnityHelper.GetSprite(go, "Background");
        background.height = (int)Config.RealHeight;
        mBtnClose = UnityHelper.Get<UIButton>(go, "Popup/BtnPanel/CloseBtn");
        EventDelegate.Add(mBtnClose.onClick, OnClickClose);

        mPnlReward = UnityHelper.Get<UIPanel>(go, "Popup/ScrollView");
    }
    private void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    protected override void CommitData()
    {
        List<XmlBoss> boss = XmlModel.GetAll<XmlBoss>();

        // Clears the old rows so that calling CommitData again does not duplicate the list.
        for (int i = 0; i < mGame.Count; i++)
        {
            Destroy(mGame[i].gameObject);
        }
        mGame.Clear();

        GameObject goItem = AssetManager.LoadAtModule("DragonBossBattleRewardItemRenderer", "DragonBossBattle");
        int temp = 0;
        for (int j = 0; j < boss.Count; j++)
        {
            // Only the count of '|'-separated damage tiers is used here, to size the row.
            string[] demage = boss[j].damage_need.Split('|');
            GameObject go = Instantiate(goItem) as GameObject;
            go.transform.parent = mListContent.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, -temp);
            DragonBossBattleRewardItemRenderer item = go.GetComponent<DragonBossBattleRewardItemRenderer>();
            item.Data = boss[j];
            mGame.Add(go);
            // Each row takes 80 pixels per tier plus 145. Records with 3 and then 2 tiers put rows
            // at y 0 and -385, and the next row at -690.
            temp += demage.Length * 80 + 145;
        }
    }
}
