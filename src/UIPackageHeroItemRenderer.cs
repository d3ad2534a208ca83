/// <summary>
/// Renders one summon slot from a ShopValue. It shows a countdown to the next free summon, a
/// diamond-cost or rune-cost layout, and it forwards taps as events. CommitData clears any running
/// timer and, if downtime is nonzero, registers TimerHander. TimerHander takes one second off
/// downtime directly on the ShopValue, which is shared with whoever supplied it, and unregisters
/// itself at zero. OnDestroy zeroes that shared downtime and unregisters the timer. OnImageClick
/// chooses its event name with the same cost test CommitData uses for the layout.
/// </summary>
public class UIPackageHeroItemRenderer : UIItemRenderer
{
	private UIButton mImageBtn;
	private UILabel mTopLabel;
	private UILabel mBottomLabel;
    private UILabel mTimeLabel;
	private UISprite mGold;
	private UILabel mGoldNum;
    private UISprite mNumberFlag;
	
	protected override void Start()
	{
		// Initialize has to run first, because mImageBtn is only resolved there.
		Initialize();
		
		EventDelegate.Add(mImageBtn.onClick, OnImageClick);
		
		base.Start();
	}
	
	protected virtual void Initialize()
	{
		mImageBtn = UnityHelper.GetButton(transform, "Image");
		mTopLabel = UnityHelper.GetLabel(transform, "TopLabel");
        mBottomLabel = UnityHelper.GetLabel(transform, "BottomLabel");
        mTimeLabel = UnityHelper.GetLabel(transform, "TimeCanvas/Label");
		mGold = UnityHelper.GetSprite(transform, "GoldIcon");
		// GoldNum is looked up under the gold icon, not under this renderer's root.
		mGoldNum = UnityHelper.GetLabel(mGold, "GoldNum");
        mNumberFlag = UnityHelper.GetSprite(transform, "NumberFlag");
	}

    void OnDestroy()
    {
        ShopValue mShopValue = mData as ShopValue;
        // Zeroing the shared downtime means a renderer built later from the same data object shows
        // the free state rather than resuming the countdown.
        mShopValue.downtime = 0;
        UpdateManager.GetInstance().RemoveTimerHandler(TimerHander);
    }
	
	protected override void CommitData()
	{
		if (mData != null)
		{
            ShopValue mShopValue = mData as ShopValue;
            //时间倒计时
            UpdateManager.GetInstance().RemoveTimerHandler(TimerHander);
            // Zero downtime means the free summon is available now, and only then is the number
            // flag shown.
            if (mShopValue.downtime == 0)
            {
                mTimeLabel.text = "Free for this Summon"; //免费    
                mNumberFlag.gameObject.SetActive(true);     
            }
            else
            {
                mTimeLabel.text = GetString(mShopValue.downtime) + " will be free";
                // Ticks once per second. TimerHander removes the handler itself once downtime
                // reaches zero.
                UpdateManager.GetInstance().AddTimerHandler(TimerHander, 1f, -1);
                mNumberFlag.gameObject.SetActive(false); 
            }
            //寻访一次需要花费的钻石数
            if (mShopValue.gold_cost > 0 || mShopValue.gold_cost_ten > 0)
            {
                mGold.gameObject.SetActive(true);
                mBottomLabel.gameObject.SetActive(true);
                mTopLabel.gameObject.SetActive(false);
                mGoldNum.text = mShopValue.gold_cost.ToString();
                mBottomLabel.text = "Summon 10 Draw 10 \ngrants 1 orange card."; //寻访十次赠送一张橙色将卡
            }
            else
            {
                mGold.gameObject.SetActive(false);
                mBottomLabel.gameObject.SetActive(true);
                mTopLabel.gameObject.SetActive(true);
                //消耗寻访令*1
                mBottomLabel.text = "[00ff00]Currently owns：" + mShopValue.cur_num + "[-]"; //当前拥有   
                mTopLabel.text = "Cost:[00ff00]Summoner Runex1[-]"; 
            }
           
		}
	}

    void TimerHander()
    {
        ShopValue mShopValue = mData as ShopValue;

        // The decrement happens in place on the data object. When the value reaches zero or below,
        // the timer is removed, yet the label is still refreshed for that last tick: 1 becomes 0
        // and the label reads "0:00:00 will be free".
        mShopValue.downtime -= 1;

        if (mShopValue.downtime <= 0)
        {
            UpdateManager.GetInstance().RemoveTimerHandler(TimerHander);
        }

        if (mTimeLabel != null)
        {
            mTimeLabel.text = GetString(mShopValue.downtime) + " will be free";
        }
    }

	private void OnImageClick()
	{
		AudioManager.PlayButtonSound();
        ShopValue mShopValue = mData as ShopValue;
        // This is the same test CommitData uses, so the event always matches the layout on screen.
        if (mShopValue.gold_cost > 0 || mShopValue.gold_cost_ten > 0)
        {
            eventHandler.Invoke("Good_hero_tear", mShopValue);
        }
        else
        {
            //消耗道具的寻访令
            eventHandler.Invoke("Item_hero_tear", mShopValue);
        }
	}

    //处理时间格式
    string GetString(int second)
    {
        // Splits seconds into hours, minutes and seconds. For example, 3725 becomes 3725/3600 = 1
        // hour, 125/60 = 2 minutes and 3725%3600%60 = 5 seconds, giving "1:02:05".
        return string.Format("{0:0}:{1:00}:{2:00}", second / 3600, second % 3600 / 60, (second % 3600) % 60);
    }
}
