/*
 * Displays one recharge tier from an XmlCharge: the price in the currency used by the build
 * target, the base coins, and a bonus amount. A nonzero gave_num2 is shown as a one-time bonus
 * with its limited tag, plus a recommend mark on two targets. If the user's pay_money history
 * holds a payment matching this price, the tier falls back to gave_num and hides both marks. The
 * recharge button forwards the charge data as an event.
 */
using UnityEngine;

public class UIRechargeItemRenderer : UIItemRenderer
{
	private UILabel mPriceLabel;

	private UILabel mLeftGoldNum;
	private UILabel mRightGoldNum;

    private Transform mInfo;
    private UILabel mInfoLabel;

	private UIButton mRechargeBtn;

    private UILabel mLimitedLabel;
    private UISprite mRecommend;
    protected override void Start()
    {
        mPriceLabel = UnityHelper.GetLabel(transform, "PriceLabel");
        mLeftGoldNum = UnityHelper.GetLabel(transform, "Gold/LeftGoldNum");
        mRightGoldNum = UnityHelper.GetLabel(transform, "Gold/RightGoldNum");
        mInfoLabel = UnityHelper.GetLabel(transform, "Info/InfoLabel");
        mInfo = UnityHelper.Get<Transform>(transform, "Info");
        mLimitedLabel = UnityHelper.GetLabel(transform, "LimitedLabel");
        mRecommend = UnityHelper.GetSprite(transform, "Recommend");
        mLimitedLabel.text = "[763800](Limited 1 times)[-]"; //(单笔限购一次)
        // The info panel starts hidden, and CommitData never turns it on.
        mInfo.gameObject.SetActive(false);
        mInfoLabel = UnityHelper.GetLabel(mInfo, "InfoLabel");
        mInfoLabel.text = "30Daily rebate within    days"; //30天内每日返利
        mRechargeBtn = UnityHelper.GetButton(transform, "RechargeBtn");

        base.Start();

        EventDelegate.Add(mRechargeBtn.onClick, OnRecharge);
    }

	protected override void CommitData()
	{
		if (mData != null)
		{
			XmlCharge mCharge = mData as XmlCharge;

            if (Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.BralalixMD)
            {
                //该平台显示美元价格
                mPriceLabel.text = "[351600]$" + mCharge.price + "[-]";
            }
            else
            {
                mPriceLabel.text = "[351600]" + mCharge.price + "Yuan[-]";
            }
			mLeftGoldNum.text = "[FFFAAF]" + mCharge.coins_num + "[-]";
            // The recommend mark is reset on every commit, so a reused renderer does not keep it
            // from an earlier tier.
            mRecommend.gameObject.SetActive(false); //不推荐
            // A nonzero gave_num2 marks a tier whose first purchase gets the larger bonus.
            if (mCharge.gave_num2 != 0)
            {
                mRightGoldNum.text = "[FFFAAF]" + mCharge.gave_num2 + "[-]";
                mLimitedLabel.gameObject.SetActive(true);
                 
                if (Config.Target == PlatformTarget.AppStore || Config.Target == PlatformTarget.BralalixIos)
                {
                    mRecommend.gameObject.SetActive(true);
                }
            }
            else
            {
                mRightGoldNum.text = "[FFFAAF]" + mCharge.gave_num + "[-]";
                mLimitedLabel.gameObject.SetActive(false);
                
            }
		    // Each recorded payment is compared with this tier's price, and any match cancels the
		    // first-purchase display. The loop overwrites the marks and text after the gave_num2
		    // branch, so a match always wins.
		    for (int i=0;i<GlobalModel.GetUser().pay_money.Count;i++)
            {
                //该平台记录的金额以分为单位
                if (Config.Target == PlatformTarget.BralalixMD || Config.Target == PlatformTarget.Bralalix)
                {
                    // On these targets payments are stored in cents, so the price is scaled.
                    // CeilToInt turns 0.99 * 100, which float math can produce as 98.99999, into
                    // 99.
                    if (GlobalModel.GetUser().pay_money[i] == Mathf.CeilToInt(mCharge.price * 100))
                    {
                      mLimitedLabel.gameObject.SetActive(false);
                      mRecommend.gameObject.SetActive(false);
                      mRightGoldNum.text = "[FFFAAF]" + mCharge.gave_num + "[-]";
                     }
                }
                else
                {
                    // Other targets compare the recorded amount with the raw price.
                    if (GlobalModel.GetUser().pay_money[i] == mCharge.price)
                    {
                        mLimitedLabel.gameObject.SetActive(false);
                        mRecommend.gameObject.SetActive(false);
                        mRightGoldNum.text = "[FFFAAF]" + mCharge.gave_num + "[-]";
                    }
                }
            }
		}
	}
	
	private void OnRecharge()
	{
        AudioManager.PlayButtonSound();
		// The whole XmlCharge is forwarded as the event payload.
		eventHandler.Invoke("Go_recharge", mData);
	}
}
