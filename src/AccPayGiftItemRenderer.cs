/// <summary>
/// A gift row of the top-up and seven-day lists ("AccPayGiftItemRenderer" of module "AccPay"):
/// its "flag" is the server's finish value, 0 not reached, 1 claimable, 2 claimed.
/// </summary>
public class AccPayGiftItemRenderer : LevelGiftItemRenderer
{
    protected override void CommitData()
    {
        base.CommitData();
        if (mData != null)
        {
            int flag = (int)((ASObject)mData)["flag"];
            mBtnReward.isEnabled = flag == 1;
            mLblBtn.text = flag == 2 ? "Received." : "Receive";
        }
    }
}
