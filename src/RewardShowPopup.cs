using UnityEngine;

/// <summary>
/// The possible rewards of something: a reward popup with the coins ("Coins") under its goods.
/// Showing it again while it is open refills the open one.
/// </summary>
public class RewardShowPopup : RewardPopup
{
    private static RewardShowPopup mPopup;
    private object mCoins;

    public static void Show(ListCollection list, string title, object coins)
    {
        if (mPopup == null)
        {
            GameObject go = Object.Instantiate(AssetManager.LoadAtModule("RewardShowPopup", "ArmyGroup")) as GameObject;
            mPopup = go.GetComponent<RewardShowPopup>();
            mPopup.Open();
        }
        mPopup.mCoins = coins;
        mPopup.TitleString = title;
        mPopup.Data = list;
    }

    protected override void CommitData()
    {
        base.CommitData();
        UnityHelper.GetLabel(transform, "Coins").text = mCoins.ToString();
    }
}
