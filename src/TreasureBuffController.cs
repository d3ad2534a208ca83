/*
 * Fills HeroBuffController's page from GlobalModel.TreasuresCollect. CreateData counts all entries
 * and the activated ones (activate 2), and adds the activated entries' attributes into six total
 * rows. While the page is enabled, it observes TreasureBuffModel's activation result, marks the
 * matching entries as activated and redraws. Clicking an entry opens the buff alert or that
 * entry's drop search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The bag's treasure collection page: an entry with activate 1 may be activated, one with 2 adds
// its treasure's base attributes to the totals.
public class TreasureBuffController : HeroBuffController
{
    // The attribute ids of the six total rows, in the order of HeroBuffController's rows.
    private static readonly int[] STATS = { 1, 2, 6, 7, 32, 34 };

    private TreasureBuffModel mTreasureBuffModel;

    // Starts as HeroBuffController does, without its hero-result observer.
    protected override void Start()
    {
        Init();
        mIsStart = true;
        CommitData();
    }

    private void OnEnable()
    {
        // Fetched here so that OnDisable removes the observer from the same model it was added to.
        mTreasureBuffModel = ModelManager.GetModel<TreasureBuffModel>();
        mTreasureBuffModel.AddObserver("ActivateTreasureResult", OnActivateTreasureResult);
    }

    private void OnDisable()
    {
        mTreasureBuffModel.RemoveObserver("ActivateTreasureResult", OnActivateTreasureResult);
    }

    private void OnActivateTreasureResult(object data)
    {
        // TreasureBuffModel notifies with the request it sent, so data carries the treasureid that
        // was activated.
        int id = (int)((ASObject)data)["treasureid"];
        foreach (CollectInfoVO vo in ModelManager.GetModel<GlobalModel>().TreasuresCollect)
        {
            if (vo.id == id)
            {
                vo.activate = 2;
            }
        }
        // The cached lineup attributes predate this activation, so they are dropped before the
        // page is redrawn.
        HeroHelper.InvalidateLineupHeroAttrbuteCache();
        InvalidNow();
    }

    protected override void CreateData()
    {
        GlobalModel global = ModelManager.GetModel<GlobalModel>();
        List<CollectInfoVO> list = global.TreasuresCollect;
        int[] totals = new int[STATS.Length];
        mArrStr = new string[STATS.Length];
        mArrStrNum = new string[STATS.Length];
        mSumNum = list.Count;
        mValNum = 0;

        // Rows of five entries, 220 high each: 12 entries give 12 / 5 + 1 = 3 rows, a 660-high box
        // centred at -330.
        mBox.size = new Vector2(640, (mSumNum / 5 + 1) * 220);
        mBox.center = new Vector2(0, -mBox.size.y / 2);
        mWidget.height = (int)mBox.size.y;

        foreach (CollectInfoVO vo in list)
        {
            mValNum += vo.activate == 2 ? 1 : 0;
            // A treasure's bonus is its base attributes, those of the six rows.
            TreasureValue treasure = new TreasureValue();
            treasure.item_id = vo.id;
            foreach (KeyValuePair<int, float> pair in TreasureHelper.CalculateAttribute(treasure))
            {
                // Attributes outside the six rows give -1 and are skipped.
                int slot = Array.IndexOf(STATS, pair.Key);
                if (slot >= 0)
                {
                    // A label is set by any entry with that attribute, activated or not; a row
                    // that no entry carries keeps a null label.
                    mArrStr[slot] = XmlModel.Get<XmlNumericBaseCell>(pair.Key).display_st + ": ";
                    // Each value is truncated before summing: 12.7 adds 12.
                    totals[slot] += vo.activate == 2 ? (int)pair.Value : 0;
                }
            }
        }
        for (int i = 0; i < STATS.Length; i++)
        {
            mArrStrNum[i] = "[00ff00]+" + totals[i];
        }
        mData = list;

        DirectValue direct = global.GetDirectByID(12093);
        mLblHaveNum.text = "[01fd30]" + (direct != null ? direct.num : 0);
    }

    protected override void OnClickActive(string type, object data)
    {
        CollectInfoVO vo = (CollectInfoVO)data;
        if (type == HeroBuffItemRenderer.CLICK_HERO)
        {
            mHeroBuffAlert.gameObject.SetActive(true);
            mHeroBuffAlert.Data = vo;
        }
        else if (type == "DropSearch")
        {
            ChartDropSearchController.Show(vo.id);
        }
    }
}
