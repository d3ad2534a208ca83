/*
 * Runs the runestone screen: the package of stone parts, the appraise panel and the sell panel.
 * StoneModel sends "UpdateStones", which rebuilds the parts from its Stones list. A part click
 * opens StonePopup for that stone and keeps it as the current stone. From the popup the user opens
 * the appraise panel or a list of other stones, and the pick from that list goes back to the model
 * together with the current stone's suit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The runestone screen: the player's stones, the appraise and smelt panel and the sell panel; a
/// chosen replacement is put on or inserted through StoneModel.
/// </summary>
public class StoneController : MonoBehaviour
{
    private StoneModel mModel;
    private GameObject mMenu;
    private GameObject mPackage;
    private StoneIdentifyController mIdentify;
    private StoneSellerController mSeller;
    private UIStoneListPopup mListPopup;
    /// <summary>
    /// Grows as stones come in and never shrinks; parts past the current stones are hidden, not
    /// destroyed.
    /// </summary>
    private List<UIStonePart> mParts = new List<UIStonePart>();
    // The stone of the open detail popup.
    private StoneValue mStone;

    private void Start()
    {
        mMenu = UnityHelper.GetObject(transform, "Menu");
        mPackage = UnityHelper.GetObject(transform, "Package");
        mIdentify = UnityHelper.Get<StoneIdentifyController>(transform, "Identify");
        mSeller = UnityHelper.Get<StoneSellerController>(transform, "Seller");
        mIdentify.gameObject.SetActive(false);
        mSeller.gameObject.SetActive(false);
        EventDelegate.Add(UnityHelper.GetButton(mMenu, "Package").onClick, delegate { ShowPanel(mPackage); });
        EventDelegate.Add(UnityHelper.GetButton(mMenu, "Identify").onClick, delegate { ShowPanel(mIdentify.gameObject); });
        EventDelegate.Add(UnityHelper.GetButton(mMenu, "Sell").onClick, OnClickSell);
        mModel = ModelManager.GetModel<StoneModel>();
        mModel.AddObserver("UpdateStones", OnUpdateStones);
        mModel.DoGetStones();
    }

    private void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("UpdateStones", OnUpdateStones);
        }
    }

    private void ShowPanel(GameObject panel)
    {
        // Shows at most one of the two panels; null hides both, and Sell relies on that.
        mPackage.SetActive(panel == mPackage);
        mIdentify.gameObject.SetActive(panel == mIdentify.gameObject);
    }

    private void OnClickSell()
    {
        ShowPanel(null);
        // The menu is hidden while the seller panel is up.
        mMenu.SetActive(false);
        mSeller.gameObject.SetActive(true);
    }

    // One part ("StonePart") per stone, made as needed; the parts past the stones are hidden.
    private void OnUpdateStones(object data)
    {
        for (int i = 0; i < mModel.Stones.Count; i++)
        {
            // A part is made only when the index reaches the end of mParts, so existing parts are
            // reused in order.
            if (i == mParts.Count)
            {
                GameObject go = NGUITools.AddChild(mPackage, AssetManager.LoadAtModule("StonePart", "Stone"));
                go.name = "Part" + (i + 1);
                // Each part reports its clicks to OnClickPart, which reads the stone from the part
                // itself.
                UIEventListener.Get(go).onClick = OnClickPart;
                mParts.Add(go.GetComponent<UIStonePart>());
            }
            mParts[i].value = mModel.Stones[i];
            mParts[i].icon.spriteName = XmlModel.Get<XmlFushi>(mModel.Stones[i].item_id).head_icon;
            mParts[i].gameObject.SetActive(true);
        }
        // With five parts and three stones, parts 4 and 5 are hidden.
        for (int i = mModel.Stones.Count; i < mParts.Count; i++)
        {
            mParts[i].gameObject.SetActive(false);
        }
    }

    private void OnClickPart(GameObject go)
    {
        // Kept so that the list popup's later choice can be applied against this stone's suit.
        mStone = go.GetComponent<UIStonePart>().value;
        StonePopup.Show(mStone, false, OnPopupEvent);
    }

    private void OnPopupEvent(string type, object data)
    {
        if (type == "ShowIdentifyStone")
        {
            // The model's selected stone is set before CheckDefault runs, so the appraise panel
            // sees it.
            mModel.SelectStone = (StoneValue)data;
            ShowPanel(mIdentify.gameObject);
            mIdentify.CheckDefault();
        }
        else if (type == "ShowListPopup")
        {
            // The list popup is made once and then shown again with new data each time.
            if (mListPopup == null)
            {
                mListPopup = NGUITools.AddChild(gameObject, AssetManager.LoadAtModule("StoneListPopup", "Stone")).GetComponent<UIStoneListPopup>();
                mListPopup.onTrigger = OnListEvent;
            }
            mListPopup.gameObject.SetActive(true);
            // A stone with a nonzero suit opens the list as Stone1 and a stone with suit 0 as
            // Stone2.
            mListPopup.type = mStone.suit != 0 ? UIStoneListPopup.Type.Stone1 : UIStoneListPopup.Type.Stone2;
            ListCollection stones = new ListCollection();
            foreach (StoneValue stone in mModel.Stones)
            {
                // Compares references, so only this exact stone is left out of the candidates.
                if (stone != mStone)
                {
                    stones.Add(stone);
                }
            }
            mListPopup.Data = stones;
        }
    }

    private void OnListEvent(string type, object data)
    {
        if (type == "PutOnStone")
        {
            // The stone picked in the list is sent by its etid, together with the suit of the
            // stone whose popup opened the list.
            mModel.DoPutOnStone(((StoneValue)data).etid, mStone.suit);
        }
        else if (type == "DoInsertStone")
        {
            mModel.DoInsertStone(((StoneValue)data).etid, mStone.suit);
        }
        // The list popup is hidden after any event, including types not handled above.
        mListPopup.gameObject.SetActive(false);
    }
}
