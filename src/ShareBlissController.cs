/*
 * Shows the share reward list and refreshes it from the model on a timer. InitEvent subscribes to
 * the model, requests the data and starts a countdown that asks for the data again every 601 timer
 * calls. The first reply binds the model's collection to the list, and later replies update those
 * same items in place. A Get click from a row arrives in Handler, which asks the model for that
 * row's reward.
 */
using UnityEngine;

public class ShareBlissController : Controller
{
    private IShareBlissModel mModel;
    private GameObject mReward;
    private UILabel mTitle;
    private UISprite mRewardBackground;
    private UIListContent mListContent;

    private int mTime = 600;

    protected override void Start()
    {
        InitView();
        InitEvent();
        base.Start();
    }

    private void InitView()
    {
        mReward = UnityHelper.GetObject(transform, "Reward");
        mRewardBackground = UnityHelper.GetSprite(mReward, "Background");
        UIPanel panel = UnityHelper.Get<UIPanel>(mReward, "ScrollView");
        Vector4 tempVector4 = panel.baseClipRegion;
        // The clip height is the screen height minus 430, and setting y to minus half of it
        // centers the region.
        tempVector4.w = Config.RealHeight - 430;
        tempVector4.y = -tempVector4.w / 2;
        panel.baseClipRegion = tempVector4;
        mRewardBackground.height = (int)(Config.RealHeight - 234 - 180);
        mListContent = mReward.GetComponentInChildren<UIListContent>();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("ShareBlissRewardItemRenderer", "ShareBliss");
        mListContent.eventHandler = Handler;
        
    }

    private void InitEvent()
    {
        mModel = ModelManager.GetModel("ShareBlissModel") as IShareBlissModel;
        mModel.AddObserver("InitSucceed", OnInitSucceed);
        mModel.AddObserver("GetRewardSucceed",OnGetRewardSucceed);

        mModel.DoInitialize();
        UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
        if (mTime > 0)
            UpdateManager.GetInstance().AddTimerHandler(TimeHandler, 1, -1);
    }

    private void TimeHandler()
    {
        mTime--;
        // mTime runs from 600 down to 0 and resets on the next call at -1, so a refresh happens
        // every 601 calls.
        if (mTime < 0)
        {
            mTime = 600;
            mModel.DoInitialize();
        }
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("InitSucceed", OnInitSucceed);
            mModel.RemoveObserver("GetRewardSucceed", OnGetRewardSucceed);
            // Clearing the shared collection makes the model replace it and post InitSucceed on
            // the first reply after the screen opens again.
            mModel.ShareBlissItemListCollection.Clear();
            mModel = null;
            UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
        }
        

        
    }

    private void Handler(string type,object data)
    {
        if (type == "GetShareReward")
        {
            ShareBlissItemValue value = data as ShareBlissItemValue;
            mModel.DoGetReward(value.sid);
        }
    }

    private void OnInitSucceed(object data)
    {
        mListContent.DataProvider = mModel.ShareBlissItemListCollection;
        
    }

    private void OnGetRewardSucceed(object data)
    {
        
    }

    
}
