/*
 * Lists stones for picking. Start sizes the view and hands the popup's onTrigger to the list, so
 * row events go straight to the popup's owner. CommitData takes a ListCollection and picks the row
 * prefab by type: StoneInsertRender for Stone1 and StonePutOnRender for Stone2. Tips shows when
 * the list is empty.
 */
using System;
using DALDELOR.File.XmlTable;
using UnityEngine;

public class UIStoneListPopup : UIScriptBehaviour
{
    public enum Type
    {
        Stone1 = 0,
        Stone2 = 1,
    }
    public UIStoneListPopup.Type type = Type.Stone1;

    private UILabel mTitle;
    private UILabel mTips;
    private UIListContent mListContent;

    protected override void Start()
    {
        UISprite background = UnityHelper.GetSprite(this.transform, "Background");
        background.height = (int)Config.RealHeight - 276;

        UIPanel panel = UnityHelper.Get<UIPanel>(this.transform, "ScrollView");
        var region = panel.baseClipRegion;
        region.w = Config.RealHeight - 296;
        region.y = -region.w / 2;
        panel.baseClipRegion = region;

        this.mTitle = UnityHelper.GetLabel(this.transform, "Top/Title");
        this.mTips = UnityHelper.GetLabel(this.transform, "Tips");
        this.mListContent = UnityHelper.Get<UIListContent>(panel, "ListContent");
        // The delegate is copied at Start, so onTrigger must be set before Start runs or the rows
        // keep the earlier value.
        this.mListContent.eventHandler = onTrigger;

        UIButton back = UnityHelper.GetButton(this.transform, "Top/Back");
        EventDelegate.Add(back.onClick, OnClickBack);

        base.Start();
    }

    protected override void CommitData()
    {
        ListCollection stones = this.mData as ListCollection;
        // Any mData that isn't a ListCollection, null included, leaves the view as it was.
        if (stones == null) return;

        if (type == Type.Stone1)
        {
            GameObject prefab = AssetManager.LoadAtModule("StoneInsertRender", "Stone");
            this.mListContent.ItemRenderer = prefab;
            this.mListContent.DataProvider = stones;

            this.mTips.gameObject.SetActive(stones.Count == 0);
            this.mTitle.text = "Choose runestone.";
        }
        else if (type == Type.Stone2)
        {
            GameObject prefab = AssetManager.LoadAtModule("StonePutOnRender", "Stone");
            this.mListContent.ItemRenderer = prefab;
            this.mListContent.DataProvider = stones;
            this.mTips.gameObject.SetActive(stones.Count == 0);
            this.mTitle.text = "Choose runestone.";
        }
    }

    /// <summary>
    /// Back only asks the owner to close through 'ClosePopup'; the popup does not hide itself.
    /// </summary>
    private void OnClickBack()
    {
        if (this.onTrigger != null)
        {
            this.onTrigger("ClosePopup", null);
        }
    }
}
