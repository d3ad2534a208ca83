/*
 * Drives the hero bonus screen. It reads every hero from GlobalModel, parses each hero's config
 * attribute string into a bonus text, an activation cost and a silver cost, and sums the bonuses
 * of owned, activated heroes into six totals. CommitData runs CreateData, then CreatSumBuff to
 * rebuild the six total rows and the completion bar, then CreatHero to bind the hero list to the
 * tiled grid. Clicking a hero's button stores that hero and opens the alert. When DaoHengModel
 * reports ActivateHeroResult, the hero is marked active and the same rebuild runs again. The
 * observer added in Start is removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroBuffController : UIScriptBehaviour
{
    /// <summary>
    /// These are running totals for the six summed attributes. CreateData resets them to 0 before
    /// each pass, so repeated rebuilds do not accumulate.
    /// </summary>
    protected int HP = 0;
    protected int AT = 0;
    protected int DF = 0;
    protected int MDF = 0;
    protected int FAT = 0;
    protected int FDF = 0;

    protected UIListLayoutTiled mGrid;

    private UILabel mLblNum;
    private UISprite mProgressNum;
    private UIGrid mGridLbl;
    private List<GameObject> mLblGame;


    private UILabel mLblDesc;

    private UIPanel mHeroPanel;

    private DaoHengModel mDaoHengModel;

    /// <summary>
    /// The hero last clicked for activation. OnActivateHeroResult reads its hero_id, so
    /// OnClickActive must set it before a result arrives.
    /// </summary>
    private DaoHengHeroValue DaoHengData;

    private UILabel mLblHave;
    protected UILabel mLblHaveNum;

    /// <summary>
    /// Six parallel slots, one per attribute id in the order 1, 2, 6, 7, 32, 34. mArrStr holds the
    /// display name followed by ": ", and mArrStrNum holds the green "+total" text.
    /// </summary>
    protected string[] mArrStr;
    protected string[] mArrStrNum;

    protected int mValNum;//激活数
    protected int mSumNum;//总数

    protected HeroBuffAlert mHeroBuffAlert;

    protected GameObject mChartDropSearchController = null;

    protected ListCollection mListCollection;

    protected BoxCollider mBox;
    protected UIWidget mWidget;

    protected override void Start()
    {
        mDaoHengModel = ModelManager.GetModel<DaoHengModel>();
        mDaoHengModel.AddObserver("ActivateHeroResult", OnActivateHeroResult);

        Init();

        base.Start();
    }

    protected virtual void Init()
    {
        mGrid = UnityHelper.Get<UIListLayoutTiled>(transform, "HeroPanel/Grid");
        mGrid.ItemRenderer = AssetManager.LoadAtModule("HeroBuffItemRenderer", "HeroBuff");
        mGrid.EventHandler = OnClickActive;

        mHeroPanel = UnityHelper.Get<UIPanel>(transform, "HeroPanel");

        Vector4 clipRegion = mHeroPanel.baseClipRegion;
        // The visible list height is the screen height minus 604 units of fixed layout, and y is
        // half of that, negated, so the region hangs downward from the panel origin. For example,
        // RealHeight 1136 gives a height of 532 and y of -266.
        clipRegion.w = Config.RealHeight - 416 - 128 - 60;
        clipRegion.y = -clipRegion.w / 2;
        mHeroPanel.baseClipRegion = clipRegion;

        mLblDesc = UnityHelper.GetLabel(transform, "SumPanel/LabelDesc");
        mLblDesc.text = "All heroes will receive bonuses.";
        mLblDesc.MakePixelPerfect();

        mLblGame = new List<GameObject>();

        mLblHave = UnityHelper.GetLabel(transform, "Border/LabelDesc");
        mLblHave.text = "[01fd30]own " + XmlModel.Get<XmlItemDirect>(12093).name + ":";
        mLblHave.MakePixelPerfect();

        mLblHaveNum = UnityHelper.GetLabel(transform, "Border/LabelDesc/Icon/Label");
        mLblHaveNum.text = string.Empty;
        mLblHaveNum.MakePixelPerfect();

        mHeroBuffAlert = UnityHelper.Get<HeroBuffAlert>(transform, "Alert");
        mHeroBuffAlert.gameObject.SetActive(false);

        mChartDropSearchController = UnityHelper.GetObject(transform,"DropSearchCanvas");
        mChartDropSearchController.gameObject.SetActive(false);
        mLblNum = UnityHelper.GetLabel(transform, "SumPanel/LabelNum");
        mProgressNum = UnityHelper.GetSprite(mLblNum, "ProgressBg/Progress");
        mGridLbl = UnityHelper.Get<UIGrid>(transform, "SumPanel/Grid");

        mBox = UnityHelper.Get<BoxCollider>(transform, "HeroPanel/Box");
        mWidget = mBox.GetComponent<UIWidget>();
    }

    void OnDestroy()
    {
        if (mDaoHengModel != null)
        {
            mDaoHengModel.RemoveObserver("ActivateHeroResult", OnActivateHeroResult);
            mDaoHengModel = null;
        }
    }

    void OnActivateHeroResult(object data)
    {
        mHeroBuffAlert.gameObject.SetActive(false);

        GlobalModel global = ModelManager.GetModel<GlobalModel>();

        // The activate flag is written on the hero held by GlobalModel, because CreateData
        // rebuilds counts and totals from GlobalModel rather than from this screen's list.
        DaoHengHeroValue hvo = global.GetDaohengHeroByID(DaoHengData.hero_id);
        hvo.activate = 1;

        HeroHelper.InvalidateLineupHeroAttrbuteCache();

        CreateData();
        CreatSumBuff();

        // Rows whose hero_id matches the clicked hero are passed to UpdateItem with the stored
        // DaoHengData object, so the grid refreshes that row.
        for (int i = 0; i < mListCollection.Count; i++)
        {
            DaoHengHeroValue vo = (DaoHengHeroValue)mListCollection[i];
            if (vo.hero_id == DaoHengData.hero_id)
            {
                vo = DaoHengData;
                mGrid.DataProvider.UpdateItem(vo);
            }
        }
    }

    protected virtual void CreatSumBuff()
    {
        // Rows from the previous build are destroyed and the list is cleared first, so rebuilds do
        // not stack rows.
        for (int i = 0; i < mLblGame.Count; i++)
        {
            Destroy(mLblGame[i].gameObject);
        }

        mLblGame.Clear();

        // One row is created per attribute slot. A slot whose attribute id no hero carries keeps a
        // null name in mArrStr.
        for (int i = 0; i < 6; i++)
        {
            ASObject item = new ASObject();
            item["val"] = mArrStr[i];
            item["num"] = mArrStrNum[i];

            GameObject goldRender = AssetManager.LoadAtModule("HeroBuffLabelItemRenderer", "HeroBuff");
            GameObject goldRenderObject = Instantiate(goldRender) as GameObject;
            goldRenderObject.transform.parent = mGridLbl.transform;
            goldRenderObject.transform.localScale = Vector3.one;
            goldRenderObject.transform.localPosition = Vector3.zero;

            HeroBuffLabelItemRenderer newRenderData = goldRenderObject.GetComponent<HeroBuffLabelItemRenderer>();
            newRenderData.Data = item;

            mLblGame.Add(goldRenderObject);
        }

        // repositionNow makes UIGrid lay out the newly parented children on its next update.
        mGridLbl.repositionNow = true;

        mLblNum.text = "Completion " + mValNum + "/" + mSumNum;
        mLblNum.MakePixelPerfect();

        // The bar width is a share of 600 units minus 30, computed in integer arithmetic. For
        // example, 5 of 20 heroes active gives 600*5/20 - 30 = 120, and 0 active gives -30.
        mProgressNum.width = 600 * mValNum / mSumNum - 30;
        mProgressNum.MakePixelPerfect();
    }

    protected virtual void CreatHero()
    {
        if (mData != null)
        {
            // In this class CreateData has just replaced mData with a List<DaoHengHeroValue>, so
            // this branch applies. The List<CollectInfoVO> branch applies only when an override of
            // CreateData leaves such a list in mData.
            if (mData is List<DaoHengHeroValue>)
            {
                List<DaoHengHeroValue> list = (List<DaoHengHeroValue>)mData;
				mListCollection = new ListCollection(list);
            }

            if (mData is List<CollectInfoVO>)
            {
                List<CollectInfoVO> list = (List<CollectInfoVO>)mData;
				mListCollection = new ListCollection(list);
            }

            mGrid.DataProvider = mListCollection;

            // Animates the hero panel to local position (0, -185) with spring strength 35 after
            // new data is bound.
            SpringPanel.Begin(mHeroPanel.gameObject, new Vector3(0, -185, 0), 35);
        }
    }

    protected override void CommitData()
    {
        // Order matters: CreateData fills the arrays and counts that CreatSumBuff reads, and it
        // sets the mData that CreatHero binds.
        CreateData();
        CreatSumBuff();
        CreatHero();
    }

    protected virtual void OnClickActive(string type, object data)
    {
        if (type == HeroBuffItemRenderer.CLICK_HERO)
        {
            // The alert receives the same object, so the hero shown in the popup is the one the
            // result handler later looks up.
            DaoHengData = (DaoHengHeroValue)data;
            mHeroBuffAlert.gameObject.SetActive(true);
            mHeroBuffAlert.Data = DaoHengData;
        }

        if (type == "DropSearch")
        {
            ChartVO vo = new ChartVO();
            // The drop search config is keyed by hero_id, and the chart is opened with the id of
            // that record.
            vo.dropSearch = XmlModel.Get<XmlDropSearch>(((DaoHengHeroValue)data).hero_id);
            ChartDropSearchController.Show(vo.dropSearch.id);
        }
    }
    protected virtual void CreateData()
    {
        GlobalModel global = ModelManager.GetModel<GlobalModel>();
        // A new list is made, but its elements are the same objects as in GlobalModel, so
        // need_num, sliver and buff written below also land on the global values.
        List<DaoHengHeroValue> temp = new List<DaoHengHeroValue>(global.DaohengHeroes);
        mArrStr = new string[6];
        mArrStrNum = new string[6];

        mSumNum = temp.Count;
        mValNum = 0;

        HP = 0;
        AT = 0;
        DF = 0;
        MDF = 0;
        FAT = 0;
        FDF = 0;

        // The collider and widget height follow a row count of mSumNum / 5 in integer division
        // plus one, at 220 units per row. For example, 12 heroes give 12/5 = 2, plus 1, so 3 rows
        // and 660 units. The center is moved down by half the height so the box extends downward
        // from the top.
        mBox.size = new Vector2(640, (Mathf.CeilToInt(mSumNum / 5) + 1) * 220);
        mBox.center = new Vector2(0, -mBox.size.y / 2 );
		mWidget.height = (int)mBox.size.y;

        for (int i = 0; i < temp.Count; i++)
        {
            DaoHengHeroValue vo = temp[i];

            // list_attribute is split on ':' into segments of comma-separated fields. Segment 0 is
            // "numeric id,value" for the bonus. Segments 1 and 2, when present, are matched on
            // their second field: 12093 makes the third field need_num, and 99901 makes it sliver.
            // For example, "1,500:0,12093,30:0,99901,2000" gives a bonus of 500 on numeric id 1,
            // need_num 30 and sliver 2000.
            string[] special = XmlModel.Get<XmlHero>(vo.hero_id).list_attribute.Split(':');
            if (special.Length > 1)
            {
                string[] val = special[1].Split(',');
                if (int.Parse(val[1]) == 12093)
                {
                    int need_num = int.Parse(val[2]);
                    temp[i].need_num = need_num;
                }

                if (special.Length > 2)
                {
                    string[] val2 = special[2].Split(',');
                    if (int.Parse(val2[1]) == 99901)
                    {
                        int sliver = int.Parse(val2[2]);
                        temp[i].sliver = sliver;
                    }
                }
            }

            string[] val3 = special[0].Split(',');
            XmlNumericBaseCell xnum = XmlModel.Get<XmlNumericBaseCell>(int.Parse(val3[0]));
            string numType = string.Empty;

            // num_type 1 shows the value as a plain number and 2 as a percentage; any other type
            // leaves the value text empty.
            if (xnum.num_type == 1)
            {
                numType = int.Parse(val3[1]).ToString();
            }
            else if (xnum.num_type == 2)
            {
                numType = int.Parse(val3[1]) + "%";
            }

            // The slot name is filled from every hero carrying the attribute, active or not, so
            // the name shows even while its total is still 0.
            if (xnum.id == 1)
            {
                mArrStr[0] = xnum.display_st + ": ";
            }

            if (xnum.id == 2)
            {
                mArrStr[1] = xnum.display_st + ": ";
            }

            if (xnum.id == 6)
            {
                mArrStr[2] = xnum.display_st + ": ";
            }

            if (xnum.id == 7)
            {
                mArrStr[3] = xnum.display_st + ": ";
            }

            if (xnum.id == 32)
            {
                mArrStr[4] = xnum.display_st + ": ";
            }

            if (xnum.id == 34)
            {
                mArrStr[5] = xnum.display_st + ": ";
            }

            // Only heroes that are both owned and activated count toward completion and add their
            // value to the totals.
            if (vo.is_have == 1 && vo.activate == 1)
            {
                mValNum += 1;

                if (xnum.id == 1)
                {
                    HP += int.Parse(val3[1]);
                }

                if (xnum.id == 2)
                {
                    AT += int.Parse(val3[1]);
                }

                if (xnum.id == 6)
                {
                    DF += int.Parse(val3[1]);
                }

                if (xnum.id == 7)
                {
                    MDF += int.Parse(val3[1]);
                }

                if (xnum.id == 32)
                {
                    FAT += int.Parse(val3[1]);
                }

                if (xnum.id == 34)
                {
                    FDF += int.Parse(val3[1]);
                }
            }

            // For example, display "X" with num_type 2 and value 5 gives a buff of "X+5%".
            temp[i].buff = xnum.display + "+" + numType;
        }

        mArrStrNum[0] = "[00ff00]+" + HP.ToString();
        mArrStrNum[1] = "[00ff00]+" + AT.ToString();
        mArrStrNum[2] = "[00ff00]+" + DF.ToString();
        mArrStrNum[3] = "[00ff00]+" + MDF.ToString();
        mArrStrNum[4] = "[00ff00]+" + FAT.ToString();
        mArrStrNum[5] = "[00ff00]+" + FDF.ToString();

        // mData is replaced with the rebuilt list, which CreatHero then binds to the grid.
        mData = temp;

        // The owned count of item 12093 comes from GlobalModel and stays 0 when no entry exists.
        int direct = 0;
        DirectValue d = global.GetDirectByID(12093);
        if (d != null)
        {
            direct = d.num;
        }

        mLblHaveNum.text = "[01fd30]" + direct;
        mLblHaveNum.MakePixelPerfect();
    }
}
