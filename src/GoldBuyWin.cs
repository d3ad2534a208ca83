/*
 * Shows a modal asking the player whether to spend gold on one more daily attempt, and reports the
 * choice to a caller-supplied handler. Show instantiates the prefab and passes in the handler and
 * the VipPreBuyData, in that order. Setting the data triggers the refresh that ends in CommitData,
 * which fills the labels. Any of the three buttons goes through Close, which calls the handler
 * with YES or NO and then destroys the window.
 */
using UnityEngine;

public class GoldBuyWin : UIAutoCommitBehaviour
{
    #region Member 
    /// <summary>
    /// Value passed to the close handler when the confirm button is pressed; the cancel and close
    /// buttons both pass NO.
    /// </summary>
    public const uint YES = 1;
    public const uint NO = 2;

    private UILabel descLabel;
    private UILabel payGoldDescLabel;
    private UILabel goldLabel;
    private UILabel buyCountLabel;
    private UILabel vipDescLabel;
    private UISprite vipIcon;
    private UILabel vipLabel;
    private UIButton comfirm;
    private UIButton cancel;
    private UIButton close;
    private CloseEventHandler mCloseHandler;
    /// <summary>
    /// Offer being shown; CommitData does nothing while it is null.
    /// </summary>
    private VipPreBuyData mData;
    #endregion

    #region UIImplement

    protected override void Start()
    {
        // CommitData writes to these widgets, so every lookup has to finish before base.Start runs
        // at the end of this method.
        descLabel = UnityHelper.GetLabel(transform, "DescBackground/DescLabel");
        payGoldDescLabel = UnityHelper.GetLabel(transform, "DescBackground/PayGoldDescLabel");
        goldLabel = UnityHelper.GetLabel(transform, "DescBackground/PayGoldDescLabel/GoldIcon/Label");
        buyCountLabel = UnityHelper.GetLabel(transform, "DescBackground/BuyCountLabel");
        vipDescLabel = UnityHelper.GetLabel(transform, "DescBackground/VipDescLabel");
        vipIcon = UnityHelper.GetSprite(transform, "DescBackground/VipDescLabel/VipIcon");
        vipLabel = UnityHelper.GetLabel(transform, "DescBackground/VipDescLabel/VipIcon/Label");
        comfirm = UnityHelper.GetButton(transform, "Cofirm");
        cancel = UnityHelper.GetButton(transform, "Cancel");
        close = UnityHelper.GetButton(transform, "Close");
        EventDelegate.Add(comfirm.onClick, OnClickComfirm);
        EventDelegate.Add(cancel.onClick, OnClickCancel);
        EventDelegate.Add(close.onClick, OnClickClose);
        base.Start();
    }

	/// <summary>
	/// The null checks cover a window destroyed before Start ran, when the button fields were never
	/// assigned.
	/// </summary>
	void OnDestroy ()
	{
		if(comfirm != null)
		{
			EventDelegate.Remove (comfirm.onClick, OnClickComfirm);
		}

		if(cancel != null)
		{
			EventDelegate.Remove (cancel.onClick, OnClickCancel);
		}

		if(close != null)
		{
			EventDelegate.Remove(close.onClick, OnClickClose);
		}
	}

    protected override void CommitData()
    {
        if (mData != null)
        {
            // A type that matches none of the branches below leaves both texts empty, but the
            // count and VIP lines are still filled in.
            string firstStr = string.Empty;
            string descStr = string.Empty;
			if(mData.type == (int)VipBuyType.LockDemonTower)
            {
                firstStr = "Today’s challenge times are used up，";
                descStr = "Cost             Buy one times？";
            }
            else if (mData.type == (int)VipBuyType.DemonTower)
            {
                firstStr = "Today’s challenge times are used up.，";
                descStr = "Cost             Buy one times？";
            }
            else if (mData.type == (int)VipBuyType.GodTower)
            {
                firstStr = "Today’s challenge times are used up.，";
                descStr = "Cost             Buy one times？";
            }
            else if (mData.type == (int)VipBuyType.GodTowerOneKey)
            {
                firstStr = "Today’s ？challenge times are used up.，";
                descStr = "Cost             Buy one times？";
            }
            else if (mData.type == (int)VipBuyType.DemonTowerResetNum)
            {
                firstStr = "Today’s Demon Seal Tower reset attempts are used up,，";
                descStr = "Cost             Buy one reset attempt？";
            }
            // The gold amount is written to its own label under the pay description's gold icon,
            // not into descStr.
            payGoldDescLabel.text = descStr;
            descLabel.text = firstStr;
            goldLabel.text = mData.gold.ToString();
            // For example, has_buy 2 gives "Today you have bought：2 times"; the "[00ff00]" below
            // is NGUI colour markup that turns the max_buy count green.
            buyCountLabel.text = "Today you have bought："+mData.has_buy+" times";
            vipDescLabel.text = "You are         ，Today can buy[00ff00]" + mData.max_buy + " times";
            vipLabel.text = mData.vip_lv.ToString();
            // vipLabel is a child of vipIcon, so hiding the icon also hides the VIP level number.
            if(Config.IsShowVip)
            {
                vipDescLabel.gameObject.SetActive(true);
                vipIcon.gameObject.SetActive(true);
            }
            else
            {
                vipDescLabel.gameObject.SetActive(false);
                vipIcon.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Method

    public CloseEventHandler CloseHandler
    {
		set { mCloseHandler = value; }
    }

    public VipPreBuyData vipBuyData
    {
        set
        {
            // The data is stored before InvalidNow is called, so the refresh that follows reads
            // the new offer.
            mData = value;
            InvalidNow();
        }
    }

    protected void OnClickComfirm()
    {
        Close(YES);
    }

    protected void OnClickCancel()
    {
        Close(NO);
    }

    protected void OnClickClose()
    {
        Close(NO);
    }

    /// <summary>
    /// The handler runs before the GameObject is destroyed, so it can still read the window during
    /// the callback.
    /// </summary>
    private void Close(uint detail)
    {
		if(mCloseHandler != null)
		{
			mCloseHandler(detail);
		}
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns null if the prefab cannot be loaded. With no parent given, the window goes under the
    /// first UIRoot, or under no parent if there is none.
    /// </summary>
    public static GoldBuyWin Show(VipPreBuyData data, uint flags = 1, Transform parent = null, CloseEventHandler closeHandler = null)
    {
        GameObject prefab = AssetManager.LoadAtModule("GoldBuyWin", "LockDemonTower");
        if (prefab == null)
            return null;

        if (parent == null && UIRoot.list.Count > 0)
            parent = UIRoot.list[0].transform;
            
        GameObject obj = GameObject.Instantiate(prefab) as GameObject;
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        UIPanel panel = obj.GetComponent<UIPanel>();
        // The panel depth is fixed at 888 so the window draws above panels with a lower depth.
        panel.depth = 888;
        GoldBuyWin win = obj.GetComponent<GoldBuyWin>();
        // The handler is assigned before the data, so it is already in place when the data setter
        // starts the refresh.
        win.CloseHandler = closeHandler;
        win.vipBuyData = data;

        // The collider is added only when bit 0x8000 of flags is clear. With the default flags of
        // 1 a 640×1280 collider is added, which covers the area behind the window.
        if ((flags & 32768u) == 0)
        {
            BoxCollider collider = obj.AddComponent<BoxCollider>();
            collider.size = new Vector3(640, 1280, 0);
        }

        return win;
    }
    #endregion
}
