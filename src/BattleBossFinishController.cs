/*
 * Fills a boss battle result panel from a BattleRewardValue, and reports the confirm button to its
 * owner as a "FinishConfirm" event carrying the same data.
 */
using UnityEngine;

public class BattleBossFinishController : UIItemRenderer
{
    private UILabel mDamageValue;
    private UILabel mPrestigeValue;
    private UILabel mSilverValue;

    protected override void Start()
    {
        mDamageValue = UnityHelper.GetLabel(transform, "Damage/Value");
        mPrestigeValue = UnityHelper.GetLabel(transform, "Reward/Prestige");
        mSilverValue = UnityHelper.GetLabel(transform, "Reward/Silver");

        UIButton mConfirm = UnityHelper.GetButton(transform, "Confirm");

        EventDelegate.Add(mConfirm.onClick, OnClickConfirm);

        base.Start();
    }

    protected override void CommitData()
    {
        BattleRewardValue rewardValue = mData as BattleRewardValue;
        if (rewardValue != null)
        {
            mDamageValue.text = rewardValue.damage.ToString();
            mPrestigeValue.text = rewardValue.prestige.ToString();
            // Silver is derived from damage divided by 100 rather than read from a separate reward
            // field.
            mSilverValue.text = (rewardValue.damage / 100).ToString();
        }
    }

    private void OnClickConfirm()
    {
        if (eventHandler != null)
        {
            eventHandler("FinishConfirm", mData);
        }
    }
}
