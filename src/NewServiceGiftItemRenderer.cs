/*
 * Renders one row of the daily top-up reward list. CommitData reads the row's ASObject (round
 * label, rewardList, flag), fills a grid of goods items and sets the claim button from the flag.
 * Clicking the button raises clickNewReward with the row data for the list's owner to act on.
 */
using System;
using System.Collections;
using UnityEngine;

public class NewServiceGiftItemRenderer : ServiceGiftItemRenderer {

    protected override void Start() {

        base.Start();
    }

    /// <summary>
    /// Passes the whole row upward; the controller reads its flag and val to choose between
    /// claiming the day and opening the top-up popup.
    /// </summary>
    override protected void OnClickReward() {

        eventHandler.Invoke("clickNewReward", mData);

        AudioManager.GetInstance().PlaySound("normal_button");
    }

    override protected void CommitData() {

        if(mData != null) {
        
            mLblTittle.text = (string)(mData as ASObject)["round"];
            mLblTittle.MakePixelPerfect();

            ArrayList rewardList = (mData as ASObject)["rewardList"] as ArrayList;

            // The template is loaded once and then instantiated once per reward entry.
            GameObject template = AssetManager.LoadAtControls("GoodsItemRenderer");
            for(int i = 0; i < rewardList.Count; ++i) {

                GameObject item = (GameObject)GameObject.Instantiate(template);
                item.transform.parent = mItemGrid.transform;
                item.transform.localScale = Vector3.one;

                UIGoodsItemRenderer render = item.GetComponent<UIGoodsItemRenderer>();
                render.Data = rewardList[i];
                render.eventHandler = OnClickItem;

                mGame.Add(item);
            }

            // Shows only the first rewardList.Count entries of mGame and refreshes their data; any
            // further entries in mGame are hidden.
            for(int i = 0; i < mGame.Count; ++i) {
            
                mGame[i].gameObject.SetActive(i < rewardList.Count);
                if(i < rewardList.Count)
                    mGame[i].GetComponent<UIGoodsItemRenderer>().Data = rewardList[i];
            }

            // Repositioning after the activation changes lays out only the visible items.
            mItemGrid.Reposition();

            // Flag 0, or any value outside 1 to 4, leaves the button as it was. Flags 1 and 4
            // disable it with white text, and 2 and 3 enable it with yellow text. The controller
            // treats a click on flag 3 as a prompt to top up rather than as a claim.
            if(((int)(mData as ASObject)["flag"]) != 0) {

                switch((int)(mData as ASObject)["flag"]) {
                
                    case 1 :
                        mBtnReward.isEnabled = false;
                        mLblBtn.color = Color.white;
                        mLblBtn.text = "Received.";
                        break;
                    case 2 :
                        mBtnReward.isEnabled = true;
                        mLblBtn.color = Color.yellow;
                        mLblBtn.text = "Receive";
                        break;
                    case 3:
                        mBtnReward.isEnabled = true;
                        mLblBtn.color = Color.yellow;
                        mLblBtn.text = "Top-up";
                        break;
                    case 4:
                        mBtnReward.isEnabled = false;
                        mLblBtn.color = Color.white;
                        mLblBtn.text = "Wait";
                        break;

                }

                mLblBtn.MakePixelPerfect();
            }
        }


    }
}
