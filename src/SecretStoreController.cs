/*
 * Builds a store screen. Start finds the labels and the grid, creates eight item cells, then
 * registers for the model's open reply and asks for the store. Each reply fills in the soul count
 * and the cells. A cell's buy event, the refresh button and the Dragon button call into
 * SecretStoreModel or ModuleManager. The view, cell creation, event and goods steps are virtual,
 * so a subclass can replace any of them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The secret store: eight goods cells from SecretStoreModel, Buy, Refresh and back to Dragon. The
/// hell store reuses this layout through the virtual steps.
/// </summary>
public class SecretStoreController : Controller
{
    protected UILabel mTitle;
    protected UISprite mJingyuanIcon;
    protected UILabel mLabelJingyuan;
    protected UILabel mLabelJingyuanValue;
    protected UIButton mButtonDragon;
    protected UIButton mBack;
    protected UIButton mButtonRefresh;
    protected UILabel mLabelRefreshTime;
    protected UILabel mLabelRefreshTip;
    protected UILabel mlabelRefreshCountDown;
    protected UIGrid mGoodsGrid;
    protected int mCountDownTime;

    private SecretStoreModel mModel;
    private List<UISecretStoreItemRenderer> mItems;

    protected override void Start()
    {
        // The order matters: the cells need the grid that InitView finds, and InitEvent sends the
        // open request whose reply writes into the cells.
        InitView();
        CreateShopGoodsItems();
        InitEvent();
        base.Start();
    }

    protected virtual void InitView()
    {
        mTitle = UnityHelper.GetLabel(transform, "Title");
        mJingyuanIcon = UnityHelper.GetSprite(transform, "Jingyuan/Icon");
        mLabelJingyuan = UnityHelper.GetLabel(transform, "Jingyuan/Label");
        mLabelJingyuanValue = UnityHelper.GetLabel(transform, "Jingyuan/Value");
        mButtonDragon = UnityHelper.GetButton(transform, "ButtonDragon");
        mBack = UnityHelper.GetButton(transform, "Back");
        mButtonRefresh = UnityHelper.GetButton(transform, "ButtonRefresh");
        mLabelRefreshTime = UnityHelper.GetLabel(transform, "RefreshTime");
        mLabelRefreshTip = UnityHelper.GetLabel(transform, "RefreshTip");
        mlabelRefreshCountDown = UnityHelper.GetLabel(transform, "RefreshCountDown");
        mGoodsGrid = UnityHelper.Get<UIGrid>(transform, "Goods/Grid");

        mTitle.text = "Secret Store";
        mBack.gameObject.SetActive(false);
    }

    protected virtual void InitEvent()
    {
        mModel = ModelManager.GetModel<SecretStoreModel>();
        mModel.AddObserver("open_secret_store_succeed", OnOpenSecretStoreSucceed);
        mModel.DoOpenSecretStore();

        EventDelegate.Add(mButtonRefresh.onClick, OnRefreshSecretStore);
        EventDelegate.Add(mButtonDragon.onClick, OnClickDragon);
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            // Models live in ModelManager for the whole game, so without this the model would keep
            // calling a destroyed controller on its next open reply.
            mModel.RemoveObserver("open_secret_store_succeed", OnOpenSecretStoreSucceed);
            mModel = null;
        }
    }

    private void OnOpenSecretStoreSucceed(object data)
    {
        UpdateUserInfo();
        UpdateGoods();
    }

    protected virtual void CreateShopGoodsItems()
    {
        mItems = new List<UISecretStoreItemRenderer>();
        GameObject asset = AssetManager.LoadAtModule("SecretStoreItemRenderer", "SecretStore");
        // The cell count is fixed at eight whatever the server sends, and UpdateGoods fills the
        // cells by index.
        for (int i = 0; i < 8; i++)
        {
            UISecretStoreItemRenderer item = NGUITools.AddChild(mGoodsGrid.gameObject, asset).GetComponent<UISecretStoreItemRenderer>();
            item.eventHandler = OnClickBuy;
            mItems.Add(item);
        }
        mGoodsGrid.Reposition();
    }

    /// <summary>
    /// The secret store has no free-refresh countdown; the hell store's override ticks its own.
    /// </summary>
    protected virtual void UpdataCountDownTime()
    {
    }

    protected void UpdateUserInfo()
    {
        // The value shown is the user's hero_soul, read from GlobalModel on each reply.
        mLabelJingyuanValue.text = GlobalModel.GetUser().hero_soul.ToString();
    }

    protected virtual void UpdateGoods()
    {
        ListCollection list = mModel.GetStoreItemListCollection();
        // Only the first list.Count cells get new Data, so with fewer goods the remaining cells
        // keep what they showed before.
        for (int i = 0; i < list.Count; i++)
        {
            mItems[i].Data = list[i];
        }
    }

    protected virtual void OnClickBuy(string type, object data)
    {
        SecretStoreItemValue value = data as SecretStoreItemValue;
        // The chosen item is recorded in the model before the buy request, which is sent with the
        // item's sid and id.
        mModel.UpdateSelected(value);
        mModel.DoBuySecretStoreItem(value.sid, value.id);
    }

    private void OnRefreshSecretStore()
    {
        AudioManager.PlayButtonSound();
        mModel.DoRefreshSecretStore();
    }

    private void OnClickDragon()
    {
        // With the default hideCurrent, ModuleManager destroys the current module. If this store
        // is the current module, it is destroyed and OnDestroy runs.
        ModuleManager.Show("DragonRecast");
    }
}
