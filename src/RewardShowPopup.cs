using UnityEngine;

/// <summary>
/// The possible rewards of something: "Title", the goods (UIGoodsItemRenderer rows) and the coins
/// ("Coins"); "CloseBtn" closes it. Showing it again while it is open refills the open one.
/// </summary>
public class RewardShowPopup : UIScriptBehaviour
{
    private static GameObject mPopup;

    public static void Show(ListCollection list, string title, object coins)
    {
        if (mPopup == null)
        {
            mPopup = Object.Instantiate(AssetManager.LoadAtModule("RewardShowPopup", "ArmyGroup")) as GameObject;
            GameObject go = mPopup;
            EventDelegate.Add(UnityHelper.GetButton(go, "CloseBtn").onClick, () => PopupManager.RemovePopup(go));
            PopupManager.AddPopup(go, true, true);
        }
        UnityHelper.GetLabel(mPopup, "Title").text = title;
        UnityHelper.GetLabel(mPopup, "Coins").text = coins.ToString();
        UIListContent content = UnityHelper.Get<UIListContent>(mPopup, "ScrollView/ListContent");
        content.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
        content.DataProvider = list;
    }
}
