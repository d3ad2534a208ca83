/*
 * Builds the equipment collection page's data from GlobalModel.EquipCollect. CreateData sizes the
 * scroll box for all entries, sums the base attributes of activated entries into the first four
 * total rows, and shows a held count. When EquipBuffModel reports an activation, the matching
 * entries are marked activated and InvalidNow is called. The observer lives only between OnEnable
 * and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

// The Equip screen's collection page: an entry with activate 1 may be activated, one with 2 adds
// its equipment's base HP, Attack, DEF and RES to the totals.
public class EquipBuffController : HeroBuffController
{
    // The attribute ids of HeroBuffController's total rows that equipment gives.
    private static readonly int[] STATS = { 1, 2, 6, 7 };

    private EquipBuffModel mEquipBuffModel;

    // Starts as HeroBuffController does, without its hero-result observer.
    protected override void Start()
    {
        Init();
        mIsStart = true;
        CommitData();
    }

    private void OnEnable()
    {
        mEquipBuffModel = ModelManager.GetModel<EquipBuffModel>();
        mEquipBuffModel.AddObserver("ActivateItemResult", OnActivateItemResult);
    }

    private void OnDisable()
    {
        mEquipBuffModel.RemoveObserver("ActivateItemResult", OnActivateItemResult);
    }

    private void OnActivateItemResult(object data)
    {
        // data is the request that went out with 36,2, because EquipBuffModel hands the request
        // on, so itemid is the id the player asked to activate.
        int id = (int)((ASObject)data)["itemid"];
        foreach (CollectInfoVO vo in ModelManager.GetModel<GlobalModel>().EquipCollect)
        {
            if (vo.id == id)
            {
                // Every entry with that id is marked, not only the first.
                vo.activate = 2;
            }
        }
        HeroHelper.InvalidateLineupHeroAttrbuteCache();
        InvalidNow();
    }

    protected override void CreateData()
    {
        GlobalModel global = ModelManager.GetModel<GlobalModel>();
        List<CollectInfoVO> list = global.EquipCollect;
        float[] totals = new float[6];
        mSumNum = list.Count;
        mValNum = 0;
        // One row per 5 entries plus one, each 220 high. For example, 12 entries give 12 / 5 + 1 =
        // 3 rows, 660 high, and the center sits half that height down so the box hangs below its
        // top.
        mBox.size = new Vector2(640, (mSumNum / 5 + 1) * 220);
        mBox.center = new Vector2(0, -mBox.size.y / 2);
        mWidget.height = (int)mBox.size.y;
        foreach (CollectInfoVO vo in list)
        {
            if (vo.activate != 2)
            {
                continue;
            }
            mValNum++;
            EquipValue equip = new EquipValue();
            equip.item_id = vo.id;
            // A new EquipValue has level 0, so only the base values count: base_hp + grow_hp * 0.
            AttributeValue attr = EquipHelper.CalculateAttribute(equip);
            totals[0] += attr.hp;
            totals[1] += attr.damage;
            totals[2] += attr.phyDefend;
            totals[3] += attr.magDefend;
        }
        mArrStr = new string[6];
        mArrStrNum = new string[6];
        for (int i = 0; i < 6; i++)
        {
            // Rows 4 and 5 have no attribute id, so they get a null name, and their number reads
            // "+0".
            mArrStr[i] = i < STATS.Length ? XmlModel.Get<XmlNumericBaseCell>(STATS[i]).display_st + ": " : null;
            mArrStrNum[i] = "[00ff00]+" + totals[i];
        }
        mData = list;
        DirectValue direct = global.GetDirectByID(12093);
        mLblHaveNum.text = "[01fd30]" + (direct != null ? direct.num : 0);
    }

    protected override void OnClickActive(string type, object data)
    {
        if (type == HeroBuffItemRenderer.CLICK_HERO)
        {
            mHeroBuffAlert.gameObject.SetActive(true);
            mHeroBuffAlert.Data = data;
        }
    }
}
