/*
 * Drives a sell window for a list of equipment or equipment fragments handed in through Data. The
 * next Update rebuilds the list and picks a row renderer by the type of the first entry. Rows
 * report checkbox changes through the list's event handler, which keeps mSellArr and the count and
 * price labels in step. A batch choice replaces the whole selection at once. Selling sends the
 * selected ids and amounts to the equipment model, and the model's success notification removes
 * sold entries from the data and refreshes the list.
 */
using System.Collections;
using UnityEngine;

public class SellItemWin : MonoBehaviour
{
    public UIButton batchBtn;
    public UIButton returnBtn;
    public UIButton sellbtn;
    public UILabel itemNumLabel;
    public UILabel priceNumLabel;

    public GameObject bottomCanvas;
    public UIPanel panel;

    /// <summary>
    /// Set by the Data setter and cleared by Update, so each assignment triggers one CommitData on
    /// a later frame, after Start has created mSellArr and found the list.
    /// </summary>
    private bool mInvalidData = false;
    private UIListContent mListContent;
    private EventHandler mCloseHandler;
    /// <summary>
    /// Sell type of the last row checked or unchecked, sent with the sell request; a batch
    /// selection leaves it unchanged.
    /// </summary>
    protected int mBagFlag = 0;
    private object mData;

    /// <summary>
    /// SellItemValue entries currently chosen; row clicks never add a second entry with the same
    /// itid.
    /// </summary>
    protected ArrayList mSellArr;
    protected EquipModel mModel;

    private void Start()
    {
        // Keeps the panel's horizontal clip and width, sets its height to the screen height minus
        // 410 and centres it 10 below the top: a RealHeight of 1010 gives height 600 and centre y
        // -310.
        Vector4 newclip = new Vector4();
        Vector4 oldclip = panel.baseClipRegion;
        newclip.x = oldclip.x;
        newclip.z = oldclip.z;
        newclip.w = Config.RealHeight -410;
        newclip.y = -newclip.w /2 -10;
        panel.baseClipRegion = newclip;
        mListContent = panel.GetComponentInChildren<UIListContent>();
        mListContent.eventHandler = OnTriggerEvent;

        mSellArr = new ArrayList();
        mModel = ModelManager.GetModel<EquipModel>();
        // OnSellItemSucc runs each time the model reports a sale; OnDestroy removes the same
        // registration.
        mModel.AddObserver("Sell_item_succ",OnSellItemSucc);
        EventDelegate.Add(returnBtn.onClick,OnClose);
        EventDelegate.Add(sellbtn.onClick,OnSell);
        EventDelegate.Add(batchBtn.onClick,OnBatch); 
    }

    private void OnDestroy()
    {
        if (mModel!=null)
        {
            mModel.RemoveObserver("Sell_item_succ", OnSellItemSucc);  
        }
    }

    private void Update()
    {
        if (mInvalidData)
        {
            mInvalidData = false;
            CommitData();
        }
    }
    #region 设置数据显示
    private void CommitData()
    {
        // The selection and both labels are reset before the list is replaced, because the old
        // rows' choices no longer apply.
        if (mData != null)
        {
            itemNumLabel.text = "0";
            priceNumLabel.text = "0";
            mSellArr.Clear();

            // Only the first entry's type decides the renderer prefab and whether batch selling is
            // offered; an empty list or other types keep the previous renderer.
            if ((mData as ListCollection).Count!=0&&(mData as ListCollection)[0]!=null)
            {
                if ((mData as ListCollection)[0] is CopyEquipValue)
                {
                    batchBtn.gameObject.SetActive(true);
                    mListContent.ItemRenderer = AssetManager.LoadAtModule("EquipSellItemRenderer", "Equip");
                }else if ((mData as ListCollection)[0] is  CopyEquipFragmentValue)
                {
                    batchBtn.gameObject.SetActive(false);
                    mListContent.ItemRenderer = AssetManager.LoadAtModule("EquipFragmentSellItemRenderer", "Equip");
                }
            }
            // Equipment lists are filtered and then sorted; fragment lists are shown in the order
            // given.
            ListCollection collection =  RemoveInHeroEquip(mData as ListCollection);
            if((mData as ListCollection).Count != 0 && (mData as ListCollection)[0] is  CopyEquipValue)
            {
                collection.Sort(new EquipReverserClass());
            }
            mListContent.DataProvider = collection;
            mListContent.InvalidAnimateNow(1);
        }
    }

    /// <summary>
    /// Returns a new list holding only equipment with hero_id 0 whose configured quality is below
    /// 4; for example, unworn items of quality 2, 4 and 3 keep the first and third. An empty list,
    /// or one whose first entry is not CopyEquipValue, is returned as the same object without
    /// filtering.
    /// </summary>
    private ListCollection RemoveInHeroEquip(ListCollection list)
    {
        if (list.Count==0)
        {
            return list;
        }
        if (!(list[0] is CopyEquipValue))
        {
            return list;
        }

        System.Array equps = list.ToArray();
        ListCollection arrOne = new ListCollection();
        for (int i = 0; i < equps.Length; i++)
        {
            XmlItemArm item = XmlModel.Get<XmlItemArm>((equps.GetValue(i) as CopyEquipValue).item_id);
            if ((equps.GetValue(i) as CopyEquipValue).hero_id == 0 &&item.quality<4)
            {
                arrOne.Add(equps.GetValue(i));
            }
        }
        return arrOne;
    }
    #endregion
    #region 事件处理函数
    //计算出售数量和价格
    private void OnTriggerEvent(string type, object data)
    {
        // Only Click_check changes the selection, but every event refreshes the count label
        // afterwards.
        switch (type)
        {
            case "Click_check":
                SellItemValue value = data as SellItemValue;
                // Each click overwrites the bag flag, so the sell request carries the type of the
                // last row clicked.
                mBagFlag = value.sellType;
                if (value.value)
                {
                    // Checking an itid that is already selected returns early, leaving the price
                    // and count as they were.
                    for (int i = 0; i < mSellArr.Count; i++)
                    {
                        if ((mSellArr[i] as SellItemValue).itid == value.itid)
                        {
                            return;
                        }
                    }
                    mSellArr.Add(value);
                    Logger.Log("Selling price" + value.sellPrice);
                    // The running total lives in the label text: adding a row with sellPrice 50
                    // and num 3 to a shown 100 gives 250.
                    priceNumLabel.text = (int.Parse(priceNumLabel.text) + value.sellPrice * value.num).ToString();
                }
                else
                {
                    // Unchecking removes the first entry with the same itid and subtracts the
                    // price the row reports; an itid not in the selection changes nothing.
                    for (int i = 0; i < mSellArr.Count; i++)
                    {
                        if ((mSellArr[i] as SellItemValue).itid == value.itid)
                        {
                            mSellArr.Remove(mSellArr[i]);
                            priceNumLabel.text = (int.Parse(priceNumLabel.text) - value.sellPrice * value.num).ToString();
                            break;
                        }
                    }
                }
                break;
        }
        itemNumLabel.text = mSellArr.Count.ToString();
    }

    private void OnClose()
    {
        AudioManager.PlayButtonSound();
        // The close handler receives the current data, which may already have had sold entries
        // removed.
        if (mCloseHandler != null)
        {
            mCloseHandler(mData);
        }
        gameObject.SetActive(false);
    }

    private void OnSell()
    {
        AudioManager.PlayButtonSound();

        if (mSellArr.Count == 0)
        {
            Alert.Show("No items for sale has been selected.", string.Empty, 1, null, null);
            return;
        }

        // Joins id:num pairs with |, with no trailing separator: itids 11 and 12 with counts 1 and
        // 2 give 11:1|12:2.
        string itemStr = string.Empty;
        for (int i = 0; i < mSellArr.Count; i++)
        {
            itemStr = itemStr + (mSellArr[i] as SellItemValue).itid + ":" + (mSellArr[i] as SellItemValue).num + ((i != mSellArr.Count - 1) ? "|" : string.Empty);
        }

        mModel.DoSellItem(mBagFlag, itemStr);
    }

    private void OnBatch()
    {
        AudioManager.PlayButtonSound();
        // The batch window gets the list's current data and hands its result back to
        // StarToSellOnYes.
        StarToSellWin.Show(mListContent.DataProvider, null, null,StarToSellOnYes);
    }

    /// <summary>
    /// Replaces the list's data with the batch result and rebuilds the selection from each entry
    /// whose priceValue is set, adding sellPrice times num to the price label as it goes.
    /// </summary>
    private void StarToSellOnYes(object data)
    {
        mListContent.DataProvider = data as ListCollection;
        mSellArr.Clear();
        itemNumLabel.text = "0";
        priceNumLabel.text = "0";

        for (int i = 0; i < mListContent.DataProvider.Count; i++)
        {
            SellItemValue value = new SellItemValue();
            if (mListContent.DataProvider[i]is CopyEquipValue )
            {
                CopyEquipValue copyEquipValue = mListContent.DataProvider[i] as CopyEquipValue;
                if (copyEquipValue.priceValue)
                {
                    value.value = copyEquipValue.priceValue;
                    value.itid = copyEquipValue.etid;
                    value.num = copyEquipValue.num;
                    // Equipment price is the configured sell_num plus the entry's own sellPrice,
                    // the same figure the row's checkbox shows; fragments use sell_num alone.
                    value.sellPrice = XmlModel.Get<XmlItemArm>(copyEquipValue.item_id).sell_num + copyEquipValue.sellPrice;
                    value.sellType = XmlModel.Get<XmlItemArm>(copyEquipValue.item_id).sell_type;
                    mSellArr.Add(value);
                }
            }else if (mListContent.DataProvider[i] is CopyEquipFragmentValue)
            {
                CopyEquipFragmentValue copyEquipFragmentValue = mListContent.DataProvider[i] as CopyEquipFragmentValue;
                if (copyEquipFragmentValue.priceValue)
                {
                    value.value = copyEquipFragmentValue.priceValue;
                    value.itid = copyEquipFragmentValue.etid;
                    value.num = copyEquipFragmentValue.num;
                    value.sellPrice = XmlModel.Get<XmlItemFragment>(copyEquipFragmentValue.item_id).sell_num;
                    value.sellType = XmlModel.Get<XmlItemFragment>(copyEquipFragmentValue.item_id).sell_type;
                    mSellArr.Add(value);
                }
            }
            priceNumLabel.text = (int.Parse(priceNumLabel.text) + value.sellPrice * value.num).ToString();
        }

        itemNumLabel.text = mSellArr.Count.ToString();
    }

    /// <summary>
    /// Ignores its argument. For each sold entry it finds the first item in mData with the same
    /// etid, removes it from the global model and from mData, then clears the selection and shows
    /// the filtered remainder. Nothing happens when nothing is selected.
    /// </summary>
    private void OnSellItemSucc(object data)
    {

        if (mSellArr.Count>0)
        {
            for (int i = 0; i < mSellArr.Count; i++)
            {
                for (int j = 0; j < (mData as ListCollection).Count; j++)
                {
                   // Entries in mData are read here as EquipItemValue to reach etid.
                   EquipItemValue etemp = (mData as ListCollection)[j] as EquipItemValue;

                    if ((mSellArr[i] as SellItemValue).itid == etemp.etid)
                    {
                        GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();
                        globalModel.RemoveEquip(etemp.etid);
                       (mData as ListCollection).Remove((mData as ListCollection)[j]);
                        break;
                    }
                }
            }
            mSellArr.Clear();
            itemNumLabel.text = "0";
            priceNumLabel.text = "0";

           // Filtered again so worn and high-quality items stay hidden; the list is not sorted
           // again here.
           mListContent.DataProvider = RemoveInHeroEquip(mData as ListCollection);
        }
    }
    #endregion
    #region 属性
    public EventHandler CloseHandler
    {
        set
        {
            mCloseHandler = value;
        }
    }

    /// <summary>
    /// Stores the data and defers display to the next Update through mInvalidData.
    /// </summary>
    public object Data
    {
        set
        {
            mData = value;
            mInvalidData = true;
        }
    }
    public int BagFlag { get { return mBagFlag; } set { mBagFlag = value; } }
    #endregion

    /// <summary>
    /// Puts higher quality first, then higher qualifications, then higher level. It returns -1 for
    /// "x first", 1 for "y first" and 0 for "equal".
    /// </summary>
    public class EquipReverserClass : IComparer
    {
        /// <summary>
        /// Entries equal on all three keys compare as 0, and both arguments must be CopyEquipValue
        /// with a configured item. For example, quality 3 against 5 returns 1, so the quality-5
        /// item goes first.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            XmlItemArm xmlItem1 = XmlModel.Get<XmlItemArm>((x as CopyEquipValue).item_id);
            XmlItemArm xmlItem2 = XmlModel.Get<XmlItemArm>((y as CopyEquipValue).item_id);
            int exch = 0;

            if (xmlItem2.quality != xmlItem1.quality)
            {

                exch = xmlItem1.quality > xmlItem2.quality ? -1 : 1;
            }
            else if (xmlItem2.qualifications != xmlItem1.qualifications)
            {
                exch = xmlItem1.qualifications > xmlItem2.qualifications ? -1 : 1;
            }
            else if ((y as CopyEquipValue).level != (x as CopyEquipValue).level)
            {
                exch = (x as CopyEquipValue).level > (y as CopyEquipValue).level ? -1 : 1;
            }

            return exch;
        }
    }
}
