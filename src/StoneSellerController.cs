/*
 * Lets the player tick stones from the model's sell list and sell them together. Start sizes the
 * view, subscribes to the model's SellSucceed event and wires the row renderer and its events.
 * OnEnable fills the list each time the panel is shown. Row events add or drop stones in
 * mSelectItems, and CommitData recomputes the count and the total price. Sell sends the selection
 * to the model, and a successful sale clears it.
 */
using DALDELOR.File.XmlTable;
using System.Collections.Generic;
using UnityEngine;

public class StoneSellerController : UIScriptBehaviour
{
    private UIListLayout mLayout;
    private UILabel mSelectNumber;
    private UILabel mSellPrice;
    private StoneModel mModel;

    /// <summary>
    /// The rows currently ticked, with no duplicates because OnTrigger checks IndexOf before
    /// adding.
    /// </summary>
    private List<StoneCheckValue> mSelectItems;

    protected override void Start()
    {
        UISprite background = UnityHelper.GetSprite(this.transform, "Background");
        // Heights follow the screen: with RealHeight 960 the background is 698 tall and the clip
        // region is 674 tall, centred at -337 so its top edge sits at 0.
        background.height = (int)Config.RealHeight - 262;
        UIPanel panel = UnityHelper.Get<UIPanel>(this.transform, "ScrollView");
        var region = panel.baseClipRegion;
        region.w = Config.RealHeight - 286;
        region.y = -region.w / 2;
        panel.baseClipRegion = region;

        this.mSelectNumber = UnityHelper.GetLabel(this.transform, "Bottom/Select/Label");
        this.mSellPrice = UnityHelper.GetLabel(this.transform, "Bottom/Price/Label");

        this.mSelectItems = new List<StoneCheckValue>();

        this.mModel = ModelManager.GetModel<StoneModel>();
        this.mModel.AddObserver("SellSucceed", OnSellSucceed);

        this.mLayout = UnityHelper.Get<UIListLayout>(panel, "Layout");
        this.mLayout.ItemRenderer = AssetManager.LoadAtModule("StoneSellRender", "Stone");
        this.mLayout.EventHandler = new TypeEventHandler(OnTrigger);

        UIButton back = UnityHelper.GetButton(this.transform, "Menu/Back");
        UIButton sell = UnityHelper.GetButton(this.transform, "Bottom/Sell");
        EventDelegate.Add(sell.onClick, OnClickSell);
        EventDelegate.Add(back.onClick, OnClickBack);

        base.Start();
        // OnEnable ran before mLayout and mModel existed and skipped loading, so it loads now.
        this.OnEnable();
    }

    protected override void CommitData()
    {
        int sellPrice = 0;
        // The total is each stone's table sell_num times its stack count, e.g. two stones worth 5
        // with counts 1 and 3 give 20.
        for (int i = 0; i < this.mSelectItems.Count; i++)
        {
            StoneCheckValue value = this.mSelectItems[i];
            if (value != null)
            {
                XmlFushi item = XmlModel.Get<XmlFushi>(value.stone.item_id);
                sellPrice += item.sell_num * value.stone.num;
            }
        }
        this.mSelectNumber.text = this.mSelectItems.Count.ToString();
        this.mSellPrice.text = sellPrice.ToString();
    }

    void OnEnable()
    {
        if (this.mLayout != null)
        {
            this.mLayout.DataProvider = this.mModel.GetSellStones();
        }
    }

    void OnDestroy()
    {
        if (this.mModel != null)
        {
            this.mModel.RemoveObserver("SellSucceed", OnSellSucceed);
            this.mModel = null;
        }
    }

    private void OnSellSucceed(object data)
    {
        LabelAlert.Show("Sold successfully");
        this.mSelectItems.Clear();
        this.CommitData();
    }

    /// <summary>
    /// The event type is ignored. The row's isSelected flag, already updated by
    /// UIStoneSellRender.OnChange, decides whether the value is added or removed, and the labels
    /// refresh only when the list actually changes.
    /// </summary>
    private void OnTrigger(string type, object data)
    {
        StoneCheckValue value = data as StoneCheckValue;
        if (value.isSelected == true)
        {
            if (this.mSelectItems.IndexOf(value) == -1)
            {
                this.mSelectItems.Add(value);
                CommitData();
            }
        }
        else
        {
            if (this.mSelectItems.IndexOf(value) != -1)
            {
                this.mSelectItems.Remove(value);
                CommitData();
            }
        }
    }

    private void OnClickBack()
    {
        GameObject menu = UnityHelper.GetObject(this.transform.parent, "Menu");
        GameObject package = UnityHelper.GetObject(this.transform.parent, "Package");

        this.gameObject.SetActive(false);
        menu.SetActive(true);
        package.SetActive(true);

        // Clears every tick before dropping the list, so the shared StoneCheckValue objects come
        // back unselected.
        for (int i = 0; i < this.mSelectItems.Count; i++)
        {
            this.mSelectItems[i].isSelected = false;
        }
        this.mSelectItems = new List<StoneCheckValue>();
        this.mSelectNumber.text = "0";
        this.mSellPrice.text = "0";
    }

    private void OnClickSell()
    {
        AudioManager.PlayButtonSound();
        if (this.mSelectItems.Count == 0)
        {
            LabelAlert.Show("No Runestone for sale has been selected.");
            return;
        }

        string stones = string.Empty;
        for (int i = 0; i < this.mSelectItems.Count; i++)
        {
            // Builds 'etid:num|' for each stone, e.g. '11:1|12:3|', with a trailing separator.
            stones += this.mSelectItems[i].stone.etid + ":" + this.mSelectItems[i].stone.num + "|";
        }
        this.mModel.DoSellStone(stones);
    }
}
