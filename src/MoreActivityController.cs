/*
 * Shows the list of currently active events and, beside it, the screen module of the selected
 * event. Start sets up the list, subscribes to the model and sends the request. The model's reply
 * fills the list and selects the model's default module or, failing that, the first entry. Each
 * selection destroys the previous module instance and shows the new one, while the select flag on
 * the shared item objects drives the highlight.
 */
using System;
using UnityEngine;
using WP;

public class MoreActivityController : Controller
{
    UIListContent mActivityList;
    MoreActivityModel mModel;
    MoreActivityBtnValue mIsSelectBtnData;
    string mShowName = null;
    GameObject mActModule;
    protected override void Start()
    {
        InitializeView();
        mModel = ModelManager.GetModel<MoreActivityModel>();
        mModel.AddObserver("Init_more_activity_succ", OnInitView);
        mModel.DoAwesomeActivityActive();
    }

    protected override void OnDestroy()
    {
        // The items belong to the model and outlive this window, so the highlight is cleared here
        // to avoid a stale selection the next time it opens.
        if (mIsSelectBtnData != null)
        {
            mIsSelectBtnData.select = 0;
            mActivityList.DataProvider.UpdateItem(mIsSelectBtnData); 
        }
        if (mModel != null)
        {
            // Cleared so the next opening falls back to the first entry unless a caller sets it
            // again.
            mModel.defaultModule = null;
            mModel.RemoveObserver("Init_more_activity_succ", OnInitView);
        }
        
        base.OnDestroy();
    }

    void InitializeView()
    {
        mActivityList = UnityHelper.Get<UIListContent>(transform, "Top/ScrollView/ListContent");
        mActivityList.ItemRenderer = Load("MoreActivityBtnItemRenderer");
        mActivityList.eventHandler = OnChangeList;
    }

    void OnInitView(object data)
    {
        mActivityList.DataProvider = data as ListCollection;
        if (mActivityList.DataProvider.Count > 0)
        {
            if (mModel.defaultModule != null)
            {
                mIsSelectBtnData = mModel.GetActivityData(mModel.defaultModule);
            }
            // Covers both the case with no default and a default whose module name matches no
            // catalog entry.
            if (mIsSelectBtnData == null)
            {
                mIsSelectBtnData = mActivityList.DataProvider[0] as MoreActivityBtnValue;
            }
            mIsSelectBtnData.select = 1;
            ActivityShow(mIsSelectBtnData.moduleName, mIsSelectBtnData.id);
            mActivityList.DataProvider.UpdateItem(mIsSelectBtnData);
        }

    }

    void OnChangeList(string type, object data)
    {
        switch (type)
        {
            case "Click_activity_button":
                // Clicking the entry that is already selected does nothing, so its module is not
                // rebuilt.
                if (mIsSelectBtnData == data)
                    return;
                MoreActivityBtnValue item = data as MoreActivityBtnValue;
                ActivityShow(item.moduleName, item.id);
                if (mIsSelectBtnData != null)
                {
                    mIsSelectBtnData.select = 0;
                    mActivityList.DataProvider.UpdateItem(mIsSelectBtnData);
                }
                mIsSelectBtnData = item;
                // The renderer has already set select to 1 on this item before raising the event;
                // this call only redraws it.
                mActivityList.DataProvider.UpdateItem(mIsSelectBtnData);
                break;


        }
    }

    void ActivityShow(string moduleName, int id)
    {
        mModel.selectID = id;
        if (mModel.HasObserver("ChangeActivity"))
        {
            // Sent before the old module is destroyed, so a listener can react to the switch while
            // it still exists.
            mModel.NotifyAnObserver("ChangeActivity", null);
        }
        RemoveActivity();
        mShowName = moduleName;
        mActModule = ModuleManager.Show(moduleName, transform, false);
    }

    void RemoveActivity()
    {
        if (mShowName == null || mActModule == null)
        {
            return;
        }
        UnityEngine.Object.Destroy(mActModule);
        mActModule = null;
    }

}
