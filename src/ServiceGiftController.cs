/*
 * Drives the server gift popup, which has two tabs: daily login rewards and daily top-up rewards.
 * It reuses the level gift prefab, resizes its panels and adds its own description label and tab
 * buttons. CommitData turns each info result from the model into ASObject rows in mListCollection,
 * and the per-day reward lists go back to the model so it can show them when a claim succeeds.
 * Entries received while type is 0 are also kept in mAllLst, which CheckFlag scans after each
 * claim to clear or hide the city's gift entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServiceGiftController : LevelGiftController {

	private ServiceGiftModel    mServiceGiftModel;

    private List<ServiceGiftVO> mData;
    private UILabel mLblDesc;
    private UIButton mBtnNormal;
    private UIButton mBtnSpecial;

    private Transform mNTittle;

    /// <summary>
    /// Stays 0 until the top-up tab is first opened and then becomes 1; OnClickNormal does not set
    /// it back. It decides whether info results feed mAllLst or replace the shown list.
    /// </summary>
    private int type;

    /// <summary>
    /// Holds both kinds of entry, VO type 1 for login and 2 for top-up, gathered from info results
    /// that arrive while type is 0.
    /// </summary>
    private List<ServiceGiftVO> mAllLst;
	
	override protected void Start() {

        GameObject tmp = AssetManager.LoadAtModule("LevelGiftModule", "LevelGift");
        GameObject obj = (GameObject)GameObject.Instantiate(tmp); 
        obj.transform.parent = gameObject.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        // The prefab carries its own LevelGiftController; removing it leaves this controller as
        // the only script driving the copied view.
        Destroy(obj.GetComponent<LevelGiftController>());

        mServiceGiftModel = ModelManager.GetModel<ServiceGiftModel>();
        mServiceGiftModel.AddObserver("NewServerInfoResult", OnNewServerInfoResult);
        mServiceGiftModel.AddObserver("NewServerAwardResult", OnNewServerAwardResult);
        mServiceGiftModel.AddObserver("LuxuryAwardResult", OnLuxuryAwardResult);
        mServiceGiftModel.AddObserver("LuxuryInfoResult", OnLuxuryInfoResult);

        InitView(obj.transform);

        UISprite sprite = UnityHelper.GetSprite(obj, "Popup/Sprite");
        // Shortens the background by 80 and lowers it by 50; the clip region and the reward panel
        // below are shortened and moved to match.
        sprite.height -= 80;
        sprite.transform.localPosition = new Vector3(0, sprite.transform.localPosition.y - 50);

        Vector4 vec = mPnlReward.baseClipRegion;
        vec.w = mPnlReward.height - 80;
        // Keeps the clip region's top edge at the panel origin. With a panel height of 600, w
        // becomes 520 and y becomes -260, so the region spans 0 down to -520.
        vec.y = -vec.w / 2;
        mPnlReward.baseClipRegion = vec;
        mPnlReward.transform.localPosition = new Vector3(0, mPnlReward.transform.localPosition.y - 90, 0);

        Transform tran = UnityHelper.Get<Transform>(obj, "Popup");
        mNTittle = UnityHelper.Get<Transform>(obj, "Popup/Tittle");
        mNTittle.gameObject.SetActive(false);


        // The description label and both tab buttons come from this object and are re-parented
        // under Popup so they sit inside the copied view.
        mLblDesc = UnityHelper.GetLabel(this.transform, "Label");
        mLblDesc.transform.parent = tran;
        if (Config.Target == PlatformTarget.Bralalix ||
            Config.Target == PlatformTarget.BralalixIos ||
            Config.Target == PlatformTarget.BralalixMD)
        {
            mLblDesc.text = "Every day top-up 60 ingots or more，to receive luxury rewards.";
        }
        else
        {
            mLblDesc.text = "Every day top-up6 or more，to receive luxury rewards.";
        }
        mLblDesc.MakePixelPerfect();
        mLblDesc.transform.localPosition = new Vector3(0, 260);

        mBtnNormal = UnityHelper.GetButton(this.transform, "BtnNormal");
        mBtnNormal.transform.parent = tran;
        mBtnNormal.transform.localPosition = new Vector3(-150,315);
        EventDelegate.Add(mBtnNormal.onClick, OnClickNormal);

        mBtnSpecial = UnityHelper.GetButton(this.transform, "BtnSpecial");
        mBtnSpecial.transform.parent = tran;
        mBtnSpecial.transform.localPosition = new Vector3(150, 315);
        EventDelegate.Add(mBtnSpecial.onClick, OnClickSpecial);

        mListContent = mPnlReward.GetComponentInChildren<UIListContent>();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("ServiceGiftItemRenderer", "ServiceGift");
        // Each row takes 200 units, and six renderers are created.
        mListContent.itemSize = 200;
        mListContent.childrenCount = 6;
        mListContent.eventHandler = OnClickReward;

        type = 0;
        // Starts on the login tab. Because type is still 0, this call requests both login and
        // top-up info, so mAllLst collects both kinds of entry.
        OnClickNormal();

        // CommitData and the result handlers use both collections, so replies must be handled only
        // after this point.
        mListCollection = new ListCollection();

        mAllLst = new List<ServiceGiftVO>();
    }

    /// <summary>
    /// Switches to the login tab, puts the login row prefab back and asks for login info. The
    /// top-up info request is added only while type is still 0.
    /// </summary>
    private void OnClickNormal() {
        mLblDesc.text = "Log in every day to receive rewards.";
        mLblDesc.MakePixelPerfect();
        mBtnSpecial.isEnabled = true;
        mBtnNormal.isEnabled = false;
        mListContent.ResetPosition();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("ServiceGiftItemRenderer", "ServiceGift");

        mServiceGiftModel.DoNewServerInfoRequest();
        if (type == 0)
        {
            mServiceGiftModel.DoLuxuryInfoRequest();
        }
    }

    /// <summary>
    /// Switches to the top-up tab with NewServiceGiftItemRenderer rows. From now on, top-up info
    /// replies replace the shown list instead of being added to mAllLst.
    /// </summary>
    private void OnClickSpecial() {
        type = 1;
        if (Config.Target == PlatformTarget.Bralalix ||
            Config.Target == PlatformTarget.BralalixIos ||
            Config.Target == PlatformTarget.BralalixMD)
        {
            mLblDesc.text = "Every day top-up[ff0000] 60 ingots or more[-]，\nto receive luxury rewards.";
        }
        else
        {
            mLblDesc.text = "Every day top-up[ff0000]6 or more[-]，to receive luxury rewards.";
        }
        mLblDesc.MakePixelPerfect();
        mBtnNormal.isEnabled = true;
        mBtnSpecial.isEnabled = false;
        mListContent.ResetPosition();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("NewServiceGiftItemRenderer", "ServiceGift");

        mServiceGiftModel.DoLuxuryInfoRequest();

    }

    private void OnLuxuryInfoResult(object data)
    {
        if (type == 1)
        {
            mData = (List<ServiceGiftVO>)data;
            CommitData();
        }
        else
        {
            List<ServiceGiftVO> lst = (List<ServiceGiftVO>)data;
            for (int i = 0; i < lst.Count; i++)
            {
                mAllLst.Add(lst[i]);
            }
        }
        
    }

    /// <summary>
    /// data is the claimed day. Any row whose val equals that day is marked claimed (flag 1) and
    /// redrawn. The inner scan runs for every row, so an mAllLst entry is marked whenever some
    /// row's type and the claimed day both match it.
    /// </summary>
    private void OnLuxuryAwardResult(object data)
    {
        for (int i = 0; i < mListCollection.Count; i++)
        {
            ASObject obj = (ASObject)mListCollection[i];
            if ((int)obj["val"] == (int)data)
            {
                obj["flag"] = 1;
                mListContent.DataProvider.UpdateItem(obj);
            }
            for (int j = 0; j < mAllLst.Count; j++)
            {
                if ((int)obj["type"] == mAllLst[j].type && (int)data == mAllLst[j].day)
                {
                    mAllLst[j].flag = 1;
                }
            }
        }
        CheckFlag();
    }
    
    override protected void OnDestroy() {

        base.OnDestroy();

        // Removing the observers stops later model notifications from reaching this destroyed
        // controller.
        if(mServiceGiftModel != null) {

            mServiceGiftModel.RemoveObserver("NewServerInfoResult", OnNewServerInfoResult);
            mServiceGiftModel.RemoveObserver("NewServerAwardResult", OnNewServerAwardResult);
            mServiceGiftModel.RemoveObserver("LuxuryAwardResult", OnLuxuryAwardResult);
            mServiceGiftModel.RemoveObserver("LuxuryInfoResult", OnLuxuryInfoResult);
            mServiceGiftModel = null;
        }
    }

    override protected void OnClickClose() {

        Destroy(gameObject);
    }

    /// <summary>
    /// clickReward comes from login rows and sends a claim for that row's day. clickNewReward comes
    /// from top-up rows; flag 3 means the day has not been topped up yet, so it opens the recharge
    /// popup instead of claiming.
    /// </summary>
    override protected void OnClickReward(string type, object data) {

        if("clickReward" == type) {
            ASObject info = (ASObject)data;
            ASObject obj = new ASObject();
            obj["day"] = info["val"];

            mServiceGiftModel.DoNewServerAwardRequest(obj);        
        }

        if ("clickNewReward" == type)
        {
            ASObject info = (ASObject)data;
            if ((int)info["flag"] == 3) {

                RechargePopup.Show(1, OnClickRecharge);
                return;
            }
            ASObject obj = new ASObject();
            obj["day"] = info["val"];

            mServiceGiftModel.DoLuxuryAwardRequest(obj);
        }
    }

    /// <summary>
    /// Called back from the recharge popup. Reopening the top-up tab requests fresh top-up info, so
    /// the row flags show the new state.
    /// </summary>
    private void OnClickRecharge(object sender) {

        OnClickSpecial();
    }

    /// <summary>
    /// Marks rows the same way as the top-up handler, but mAllLst is scanned only for rows whose
    /// val matches the claimed day.
    /// </summary>
    private void OnNewServerAwardResult(object data) {
        for (int i = 0; i < mListCollection.Count; i++)
        {
            ASObject obj = (ASObject)mListCollection[i];
            if ((int)obj["val"] == (int)data)
            {
                obj["flag"] = 1;
                mListContent.DataProvider.UpdateItem(obj);
                for (int j = 0; j < mAllLst.Count; j++)
                {
                    if ((int)obj["type"] == mAllLst[j].type && (int)data == mAllLst[j].day )
                    {
                        mAllLst[j].flag = 1;
                    }
                }
            }
        }
        CheckFlag();
    }

    /// <summary>
    /// Adds the entries to mAllLst only while type is 0, then always shows them as the current
    /// list.
    /// </summary>
    private void OnNewServerInfoResult(object obj) {
        if (type == 0)
        {
            List<ServiceGiftVO> lst = (List<ServiceGiftVO>)obj;
            for (int i = 0; i < lst.Count; i++)
            {
                mAllLst.Add(lst[i]);
            }
        }
        mData = (List<ServiceGiftVO>)obj;
        CommitData();
    }

    /// <summary>
    /// Rebuilds one ASObject row per VO: val holds the day, round the label, type the VO type,
    /// rewardList the displayable rewards and flag the claim state. The raw ResourceValue lists go
    /// to the model in the same order. The model later reads mRewards[day - 1], so for day 3 it
    /// takes the third row's rewards; this matches only when days run 1, 2, 3 and so on in list
    /// order.
    /// </summary>
    override protected void CommitData() {

        if(null != mData) {
        
            mListCollection.Clear();
            List<List<ResourceValue>> lst = new List<List<ResourceValue>>();

            for(int i = 0; i < mData.Count; i++) {
                List<ResourceValue> rLst = new List<ResourceValue>();
                ASObject obj = new ASObject();
                obj["val"] = mData[i].day;
                // Only the first row uses the singular day label.
                if (i == 0)
                {
                    obj["round"] = "Log in" + mData[i].day + " Day";
                }
                else
                {
                    obj["round"] = "Log in" + mData[i].day + " Day(s)";
                }
                obj["type"] = mData[i].type;
                ArrayList arr = new ArrayList();

                for(int j = 0; j < mData[i].award.Count; j++) {
                    // Awards with bid 9 are tagged with ctype resource before ToValue is called on
                    // them.
                    if(mData[i].award[j].bid == 9) {
                        mData[i].award[j].ctype = "resource";
                    }
                    arr.Add(mData[i].award[j].ToValue());
                    rLst.Add(mData[i].award[j]);
                }

                obj["rewardList"] = arr;
                obj["flag"] = mData[i].flag;

                mListCollection.Add(obj);
                lst.Add(rLst);
            }
        
            mListContent.DataProvider = mListCollection;
            mServiceGiftModel.Rewards = lst;

            GetListFlag();
        }
    }

    /// <summary>
    /// If any gathered entry is still claimable (flag 2), the city indicator is left as it is.
    /// Otherwise the ServiceGift flag is cleared, and the entry is hidden only when every gathered
    /// entry is claimed. For example, flags 1, 1, 4 give a sum of 2 out of 3, so the entry stays
    /// visible. An empty mAllLst also counts as fully claimed.
    /// </summary>
    private void CheckFlag()
    {
        int sum = 0;
        for (int i = 0; i < mAllLst.Count; i++)
        {
            if (mAllLst[i].flag == 2)
            {
                return;
            }
            if (mAllLst[i].flag == 1)
            {
                sum++;
            }
        }
        CityModel cityModel = ModelManager.GetModel<CityModel>();
        cityModel.UpdateFlag("ServiceGift", false, 0);
        if (sum == mAllLst.Count)
        {
            cityModel.UpdateVisible("ServiceGift", false);
        }
    }

    /// <summary>
    /// Scrolls to the first row that is claimable (2) or waiting for a top-up (3). If there is
    /// neither, the scroll position is left unchanged.
    /// </summary>
    override protected void GetListFlag() {

        for(int i = 0; i < mListCollection.Count; i++) {

            if((int)(mListCollection[i] as ASObject)["flag"] == 2)
            {
                SetListPos(mListCollection, i);
                return;
            }
            else if ((int)(mListCollection[i] as ASObject)["flag"] == 3)
            {
                SetListPos(mListCollection, i);
                return;
            }
        }
    }

    /// <summary>
    /// Chooses the description by day band: up to 2, 3 to 7, and 8 to 30. For a day above 30 the
    /// text is kept and only re-sized.
    /// </summary>
    private void CreateDesc(int i) {

        if (i <= 2) {

            mLblDesc.text = "[651f01]Log in[009900]2[651f01]Day(s)，to receive awesome reward.5Star heroes[D98200]“Monkey King”";
        }

        if (i <= 7 && i > 2) {

            mLblDesc.text = "[651f01]Log in[009900]7[651f01]Day(s)，to receive awesome reward.5Star heroes[D98200]“Vermilion Bird”";
        }

        if (i <= 30 && i > 7) {

            mLblDesc.text = "[651f01]Log in[009900]30[651f01]Day(s)，to receive awesome reward.5Star Talisman[D98200]“Plantain Fan”";
        }

        mLblDesc.MakePixelPerfect();
    }
}
