/*
 * Runs the bag screen, which has three grouped tabs: items, treasures and treasure collect. The
 * item and treasure tabs share one list panel, whose renderer and data come from BagModel
 * collections. The collect tab hides that panel and shows TreasureBuffController instead. Clicks
 * on list rows arrive in OnTriggerEvent and lead to popups or BagModel requests (use, sell,
 * expand, strengthen, refine). The model's success notifications come back through the observers
 * registered in InitializeEvent, and OnDestroy removes those observers, clears BagModel and resets
 * BagModel.DefaultOpen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BagController : MonoBehaviour
{
    private UIToggle mTabDirect;
    private UIToggle mTabTreasure;
    private UILabel mLabelCapacity;
    private UIButton mButtonExpand;
    private UIButton mButtonSell;
    private UIPanel mListPanel;
    private UIListContent mListContent;
    /// <summary>
    /// This field and mSelectController stay null until UseDirect first needs their window. Each
    /// window is then instantiated once under this object and reused.
    /// </summary>
    private BagUseWindowController mUseController;
    private BagSelectRewardWindowController mSelectController;
    /// <summary>
    /// Both models are fetched in InitializeEvent and set back to null in OnDestroy, whose null
    /// checks skip cleanup when InitializeEvent never ran.
    /// </summary>
    private BagModel mBagModel;
    private GlobalModel mGlobalModel;
    private GameObject mBottom;

    private UIToggle mTabTreasureCollect;         // The toggle where it switches to the treasure collect panel
    private TreasureBuffController mTreasureBuff; // The treasure collect panel
    private GameObject mTreasureFlag;               //  If there is a new treasure
    private GameObject mCollectFlag;                //    If there is collecting
    /// <summary>
    /// The item tab sets this to 6 and the treasure tab sets it to 3, the same bid values BagModel
    /// sends. It stays 0 until one of those tabs has been shown, and OnChangeTreasureCollect uses
    /// it to return to that tab.
    /// </summary>
    private int mBagFlag;                          //   To check which one shown on the bag

    protected void Start()
    {
        // InitializeView must run first because InitializeEvent attaches handlers to the toggles
        // and buttons it looks up. The flag checks come last because they need mGlobalModel, which
        // InitializeEvent assigns.
        InitializeView();
        InitializeEvent();
        // The NEW and collect markers are evaluated only while the "Bag" navigation flag is set,
        // and OnDestroy removes that flag.
        if (NavigationHelper.HasFlag("Bag"))
        {
            CheckTreasureFlag();
            CheckCollectFlag();
        }
    }

    protected void OnDestroy()
    {
        // The removals mirror every AddObserver in InitializeEvent, so the models stop calling
        // into this destroyed controller.
        if (mBagModel != null)
        {
            if (NavigationHelper.HasFlag("Bag"))
            {
                NavigationHelper.RemoveFlag("Bag");
            }
            // Drops BagModel's cached collections, so the next opening rebuilds them from
            // GlobalModel.
            mBagModel.Clear();

            mBagModel.RemoveObserver("StrengthenSucceed", OnStrengthenSucceed);
            mBagModel.RemoveObserver("RefineSucceed", OnRefineSucceed);
            mBagModel.RemoveObserver("SellSucceed", OnSellSucceed);
            mBagModel.RemoveObserver("ExpandSucceed", OnExpandSucceed);

            mBagModel = null;
        }

        if (mGlobalModel != null)
        {
            mGlobalModel.RemoveObserver("UpdateDirect", OnUpdateDirect);
            mGlobalModel.RemoveObserver("UpdateTreasure", OnUpdateTreasure);
			
            mGlobalModel = null;
        }

        // The next bag opening starts on the item tab unless a caller sets DefaultOpen to a
        // nonzero value first.
        BagModel.DefaultOpen = 0;
    }

    private void InitializeView()
    {
        Transform menu = transform.Find("Menu");
        UISprite background = UnityHelper.Get<UISprite>(transform, "Background");
		
        mTabDirect = UnityHelper.Get<UIToggle>(menu, "TabDirect");
        mTabTreasure = UnityHelper.Get<UIToggle>(menu, "TabTreasure");
        mButtonExpand = UnityHelper.Get<UIButton>(menu, "ButtonExpand");
        mButtonSell = UnityHelper.Get<UIButton>(menu, "ButtonSell");
        mLabelCapacity = UnityHelper.Get<UILabel>(transform, "Bottom/LabelCapacity");
        mListPanel = UnityHelper.Get<UIPanel>(transform, "ListPanel");
        mListContent = mListPanel.GetComponentInChildren<UIListContent>();
        mListContent.eventHandler = OnTriggerEvent;
        // Background and list clip heights follow the screen height. For example, a RealHeight of
        // 1136 gives a background height of 730 and a clip height of 720. Centring the clip at
        // -360 keeps its top edge at the panel origin, so the list grows downward only.
        background.height = (int)Config.RealHeight - 406;
        Vector4 clipRegion = mListPanel.baseClipRegion;
        clipRegion.w = Config.RealHeight - 416;
        clipRegion.y = -clipRegion.w / 2;
        mListPanel.baseClipRegion = clipRegion;
        // A DefaultOpen of 0 selects the item tab, and any other value selects the treasure tab.
        // The collect tab starts off.
        mTabDirect.value = BagModel.DefaultOpen == 0;
        mTabTreasure.value = BagModel.DefaultOpen != 0;
        mBottom = UnityHelper.GetObject(transform, "Bottom");

        mTabTreasureCollect = UnityHelper.Get<UIToggle>(menu, "TabTreasureCollect");
        mTreasureBuff = UnityHelper.Get<TreasureBuffController>(transform, "TreasureCollectfPanel");
        mTreasureFlag = UnityHelper.GetObject(menu, "TabTreasure/Flag");
        mCollectFlag = UnityHelper.GetObject(menu, "TabTreasureCollect/Flag");
        // Giving the three toggles the same group number makes them mutually exclusive, so turning
        // one on turns the others off.
        mTabDirect.group = mTabTreasure.group = mTabTreasureCollect.group = 1;
    }

    private void InitializeEvent()
    {
        mBagModel = ModelManager.GetModel<BagModel>();
        mBagModel.AddObserver("StrengthenSucceed", OnStrengthenSucceed);
        mBagModel.AddObserver("RefineSucceed", OnRefineSucceed);
        mBagModel.AddObserver("SellSucceed", OnSellSucceed);
        mBagModel.AddObserver("ExpandSucceed", OnExpandSucceed);
		
        mGlobalModel = ModelManager.GetModel<GlobalModel>();
        mGlobalModel.AddObserver("UpdateDirect", OnUpdateDirect);
        mGlobalModel.AddObserver("UpdateTreasure", OnUpdateTreasure);
        EventDelegate.Add(mButtonSell.onClick, OnClickSell);
        EventDelegate.Add(mButtonExpand.onClick, OnClickExpand);
        // Each tab handler checks its own toggle's value, so the tab being switched off does
        // nothing and only the newly chosen tab rebuilds the view.
        EventDelegate.Add(mTabDirect.onChange, OnChangeDirect);
        EventDelegate.Add(mTabTreasure.onChange, OnChangeTreasure);

        EventDelegate.Add(mTabTreasureCollect.onChange, OnChangeTreasureCollect);
    }

    //  Check the "NEW" flag for treasure
    private void CheckTreasureFlag()
    {
        // The treasure tab's marker is shown when any treasure is new. It is only switched on here
        // and is hidden by OnChangeTreasure.
        List<TreasureValue> list = mGlobalModel.Treasures;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isNew)
            {
                mTreasureFlag.SetActive(true);
                break;
            }
        }
    }

    //  Check the "Up" flag for treasure collect
    private void CheckCollectFlag()
    {
        // Three gates must pass before the collect marker shows: the player holds item 12093 with
        // a count of at least 580, the level reaches the TreasureCollect open_point, and at least
        // one collect entry has activate equal to 1.
        DirectValue direct = mGlobalModel.GetDirectByID(12093);
        if (direct == null || direct.num < 580)
        {
            return;
        }

        XmlOpenConditions data = XmlModel.Get<XmlOpenConditions>("TreasureCollect");         //  Check the level requirement
        if (data != null && mGlobalModel.User.level >= data.open_point)
        {
            List<CollectInfoVO> list = mGlobalModel.TreasuresCollect;            // Check if the treasure collect is activited
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].activate == 1)
                {
                    mCollectFlag.SetActive(true);
                    break;
                }
            }
        }
    }

    private void OnStrengthenSucceed(object data)
    {
        // The strengthen popup is reset with the treasure only after its effect finishes. The list
        // and capacity label are refreshed right away.
        TreasureStrengthenPopup.ShowEffect(delegate()
        {
            TreasureStrengthenPopup.Reset(data as TreasureValue);
        });
		
        mListContent.DataProvider = mBagModel.GetAllTreasures();
        UpdateCapactiy();
    }

    private void OnRefineSucceed(object data)
    {
        // Here the list refresh runs before the effect, and both refine popups receive the
        // treasure only when the effect callback fires.
        TreasureValue treasure = data as TreasureValue;
		
        mListContent.DataProvider = mBagModel.GetAllTreasures();
        UpdateCapactiy();
        TreasureRefineSuccPopup.ShowEffect(delegate()
        {
            TreasureRefineSuccPopup.Show(treasure);
            TreasureRefinePopup.Reset(treasure);
        });
    }

    private void OnSellSucceed(object data)
    {
        LabelAlert.Show("Sold successfully");
        SellItemPopup.Reset();
        UpdateCapactiy();
    }

    private void OnExpandSucceed(object data)
    {
        LabelAlert.Show("Expanded successfully");
        UpdateCapactiy();
    }

    /// <summary>
    /// Forwards a changed item from GlobalModel into both the list collection and the sell
    /// collection. BagModel ignores each update while that collection has not been built.
    /// </summary>
    private void OnUpdateDirect(object data)
    {
        DirectValue direct = data as DirectValue;
        mBagModel.UpdateDirect(direct);
        mBagModel.UpdateDirectForSell(direct);
    }

    private void OnUpdateTreasure(object data)
    {
        TreasureValue treasure = data as TreasureValue;
        mBagModel.UpdateTreasure(treasure);
        mBagModel.UpdateTreasureForSell(treasure);
    }

    private void OnClickExpand()
    {
        UserValue user = GlobalModel.GetUser();
		
        if (mTabDirect.value)
        {
            if (user.max_direct >= user.max_direct_expand)
            {
                LabelAlert.Show("You're not allowed to carry more.，You cannot continue to buy");
                return;
            }
			
            // The price rises by 25 for every five slots above 30. For example, a max_direct of 45
            // gives count = (45 - 30) / 5 = 3 and a price of (3 + 1) * 25 = 100. Integer division
            // drops any remainder.
            int count = (user.max_direct - 30) / 5;
            int gold = (count + 1) * 25;
			
            Alert.Show("Need to spend " + gold + " Ingot buying  5 item bag", string.Empty, 3, null, delegate(uint detail)
            {
                // Only a detail value of 1 from the alert sends the request. Bid 6 selects the
                // item bag, and ExpandBagCallback raises max_direct by 5 when the server accepts.
                if (detail == 1)
                {
                    mBagModel.DoExpandBag(6);
                }
            });
        }
        else if (mTabTreasure.value)
        {
            if (user.max_treasure >= user.max_treasure_expand)
            {
                LabelAlert.Show("You're not allowed to carry more.，You cannot continue to buy");
                return;
            }
			
            // Same pricing, starting from 50: a max_treasure of 50 costs 25, and 55 costs 50.
            int count = (user.max_treasure - 50) / 5;
            int gold = (count + 1) * 25;
			
            Alert.Show("Need to spend " + gold + " Ingot buying  5 treasure bag", string.Empty, 3, null, delegate(uint detail)
            {
                if (detail == 1)
                {
                    mBagModel.DoExpandBag(3);
                }
            });
        }
    }

    private void OnClickSell()
    {
        if (mTabDirect.value)
        {
            GameObject prefab = AssetManager.LoadAtModule("BagDirectSellRenderer", "Bag");
            // GetAllDirectForSell clears earlier selections on each call, so the popup opens with
            // nothing selected.
            SellItemPopup.Show(mBagModel.GetAllDirectForSell(), prefab, 6, OnSellItems);
        }
        else if (mTabTreasure.value)
        {
            GameObject prefab = AssetManager.LoadAtModule("BagTreasureSellRenderer", "Bag");
            SellItemPopup.Show(mBagModel.GetAllTreasureForSell(), prefab, 3, OnSellItems);
        }
    }

    private void OnSellItems(object data)
    {
        // The popup hands back its selected entries. A missing or empty selection stops here,
        // before any request is sent.
        ArrayList list = data as ArrayList;
        if (list == null || list.Count == 0)
        {
            LabelAlert.Show("No items for sale has been selected.");
            return;
        }
		
        // The tab is read again when the popup confirms, so the bid follows whichever tab is
        // active at that moment.
        if (mTabDirect.value)
        {
            SellDirect(list);
        }
        else if (mTabTreasure.value)
        {
            SellTreasure(list);
        }
    }

    private void SellDirect(ArrayList list)
    {
        // Builds "etid:num|" for each entry, selling whole stacks. For example, items 101 x2 and
        // 205 x1 give "101:2|205:1|", with a trailing pipe. Entries that are not a DirectValue are
        // skipped.
        string istr = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            DirectValue direct = list[i] as DirectValue;
			
            if (direct != null)
            {
                istr += direct.etid + ":" + direct.num + "|";
            }
        }
		
        mBagModel.DoSellItem(6, istr);
    }

    private void SellTreasure(ArrayList list)
    {
        // Same format for treasures, sent with bid 3.
        string istr = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            TreasureValue treasure = list[i] as TreasureValue;

            if (treasure != null)
            {
                istr += treasure.etid + ":" + treasure.num + "|";
            }
        }
		
        mBagModel.DoSellItem(3, istr);
    }

    private void UseDirect(DirectValue value)
    {
        // Nothing happens when the item has no XML entry. The checks run in order, so minor_type 7
        // opens the choice window before need_item is checked, and such items skip that
        // requirement.
        XmlItemDirect xmlData = XmlModel.Get<XmlItemDirect>(value.item_id);

        if (xmlData != null)
        {
            if (xmlData.minor_type == 7)
            {
                // The window is instantiated once and reused. Setting localScale to one undoes the
                // scale change Unity applies when an object is reparented.
                if (mSelectController == null)
                {
                    GameObject prefab = AssetManager.LoadAtModule("BagSelectRewardWindow", "Bag");
                    GameObject go = Instantiate(prefab) as GameObject;
                    go.transform.parent = transform;
                    go.transform.localScale = Vector3.one;
                    mSelectController = go.GetComponent<BagSelectRewardWindowController>();
                }

                mSelectController.gameObject.SetActive(true);
                mSelectController.Data = value;
                return;
            }

            // When a required item is configured and the player holds none of it, an alert names
            // that item and nothing is used.
            if (xmlData.need_item != 0)
            {
                DirectValue need = mGlobalModel.GetDirectByID(xmlData.need_item);
                if (need == null)
                {
                    XmlItemDirect tmp = XmlModel.Get<XmlItemDirect>(xmlData.need_item);
                    Alert.Show("Need1" + tmp.name, string.Empty, 1);
                    return;
                }
            }

            // minor_type 5 only opens the rename popup; no use request is sent from here.
            if (xmlData.minor_type == 5)
            {
                ChangeNamePopup.Show();
                return;
            }

            // A stack above one of minor type 1, 3 or 6 opens the quantity window. Every other
            // case uses exactly one item through DoUseDirect, with the default inkey of 0.
            if (value.num > 1 && (xmlData.minor_type == 1
                || xmlData.minor_type == 3
                || xmlData.minor_type == 6)
            )
            {
                if (mUseController == null)
                {
                    GameObject prefab = AssetManager.LoadAtModule("BagUseWindow", "Bag");
                    GameObject go = Instantiate(prefab) as GameObject;
                    go.transform.parent = transform;
                    go.transform.localScale = Vector3.one;
                    mUseController = go.GetComponent<BagUseWindowController>();
                }

                mUseController.gameObject.SetActive(true);
                mUseController.Data = value;
            }
            else
            {
                mBagModel.DoUseDirect(value.etid, 1);
            }
        }
    }

    /// <summary>
    /// Shows the shared list with the item renderer and the cached item collection. It records 6 in
    /// mBagFlag so the collect tab can fall back to this tab.
    /// </summary>
    private void OnChangeDirect()
    {
        if (mTabDirect.value)
        {
            mListPanel.gameObject.SetActive(true);
            mButtonSell.gameObject.SetActive(true);
            mButtonExpand.gameObject.SetActive(true);
            mListContent.ItemRenderer = AssetManager.LoadAtModule("BagDirectRenderer", "Bag");
            mListContent.DataProvider = mBagModel.GetAllDirect();
            mListContent.InvalidAnimateNow(1);
            mBottom.SetActive(true);
            UpdateCapactiy();

            mTreasureBuff.gameObject.SetActive(false);
            mBagFlag = 6;
        }
    }

    /// <summary>
    /// Same layout as the item tab but with treasure data. Opening it also hides the treasure tab's
    /// NEW marker and records 3.
    /// </summary>
    private void OnChangeTreasure()
    {
        if (mTabTreasure.value)
        {
            mListPanel.gameObject.SetActive(true);
            mButtonSell.gameObject.SetActive(true);
            mButtonExpand.gameObject.SetActive(true);
            mListContent.ItemRenderer = AssetManager.LoadAtModule("BagTreasureRenderer", "Bag");
            mListContent.DataProvider = mBagModel.GetAllTreasures();
            mListContent.InvalidAnimateNow(1);
            mBottom.SetActive(true);
            UpdateCapactiy();

            mTreasureBuff.gameObject.SetActive(false);
            mTreasureFlag.SetActive(false);
            mBagFlag = 3;
        }
    }

    private void OnChangeTreasureCollect()
    {
        if (mTabTreasureCollect.value)
        {
            // Below the open level, the collect tab is refused: the message is shown and the
            // previously shown tab is switched back on, which turns this toggle off through the
            // group. While mBagFlag is still 0, no tab is restored.
            XmlOpenConditions data = XmlModel.Get<XmlOpenConditions>("TreasureCollect");            // Check the level requirement
            if (data.open_point > GlobalModel.GetUser().level)
            {
                LabelAlert.Show(data.name + data.point_out);
                if (mBagFlag == 6)
                {
                    mTabDirect.value = true;
                }
                if (mBagFlag == 3)
                {
                    mTabTreasure.value = true;
                }                
                return;
            }
            // Otherwise the collect panel replaces the list, and sell, expand and the capacity bar
            // are hidden.
            mTreasureBuff.gameObject.SetActive(true);
            mTreasureBuff.InvalidNow();
            mListPanel.gameObject.SetActive(false);
            mButtonSell.gameObject.SetActive(false);
            mButtonExpand.gameObject.SetActive(false);
            mBottom.SetActive(false);
            mCollectFlag.SetActive(false);
        }
    }

    /// <summary>
    /// The count comes from whatever collection the list currently shows, and the limit is the item
    /// or treasure maximum, chosen by tab. For example, 37 items with a max_direct of 40 give
    /// "Carry: [00ff00]37/40", where the colour tag makes the numbers green.
    /// </summary>
    private void UpdateCapactiy()
    {
        UserValue user = GlobalModel.GetUser();
        if (mTabDirect.value)
        {
            mLabelCapacity.text = "Carry: [00ff00]" + mListContent.DataProvider.Count + "/" + user.max_direct;
        }
        else
        {
            mLabelCapacity.text = "Carry: [00ff00]" + mListContent.DataProvider.Count + "/" + user.max_treasure;
        }
    }

    /// <summary>
    /// Routes events from the list rows. Because this method is also passed into TreasurePopup, it
    /// receives that popup's strengthen and refine choices too.
    /// </summary>
    private void OnTriggerEvent(string type, object data)
    {
        if (type == "ClickItem")
        {
            DirectPopup.Show(data);
        }
        else if (type == "ClickTreasure")
        {
            TreasurePopup.Show(data as TreasureValue, "Strengthen|Refine", OnTriggerEvent);
        }
        else if (type == "UseItem")
        {
            UseDirect(data as DirectValue);
        }
        else if (type == "TreasureStrengthen")
        {
            TreasureStrengthenPopup.Show(data as TreasureValue, OnStrengthenTreasure, null);
        }
        else if (type == "TreasureRefine")
        {
            TreasureRefinePopup.Show(data as TreasureValue, OnRefineTreasure, null);
        }
    }

    private void OnStrengthenTreasure(object sender, object data)
    {
        // targets must hold at least one treasure, because the first one is read without a check.
        // For example, targets with etids 11, 12 and 13 give "11,12,13", which is sent with the
        // source treasure's etid.
        TreasureValue src = sender as TreasureValue;
        ArrayList targets = data as ArrayList;
        string istr = (targets[0] as TreasureValue).etid.ToString();
        for (int i = 1; i < targets.Count; i++)
        {
            istr += "," + (targets[i] as TreasureValue).etid;
        }
        mBagModel.DoStrengthen(src.etid, istr);
    }

    private void OnRefineTreasure(object data)
    {
        TreasureValue treasure = data as TreasureValue;
        mBagModel.DoRefine(treasure.etid);
    }
}
