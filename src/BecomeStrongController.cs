/*
 * Runs a two-tab screen of daily tasks and achievements, with an activeness bar, reward chests,
 * badges on each tab and a clickable character that shows weighted random lines in a talk bubble.
 * Start builds the view, subscribes to model notifications and calls OnSwitching, which picks the
 * item renderer for the selected tab and asks the model for data; the model's success
 * notifications then fill the list, chests and badges. Item and chest clicks arrive in
 * OnListHandler, which either opens another module or asks the model for a reward. The matching
 * success notification shows a reward popup whose close callback marks the item claimed and
 * requests fresh data. mRecordDailyTask and mAchievementTask carry the claimed item from the
 * request to its notification, and isUpdate makes the next reply skip the list reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BecomeStrongController : Controller {
    /// <summary>
    /// Countdown for hiding the talk bubble. StarTalkTimer sets it to 5, and each timer callback
    /// lowers it by one until it reaches 0, so the sixth callback is the one that hides the bubble.
    /// </summary>
    private int ttime = 5;

    private BecomeStrongModel mModel;
    private UISprite mCanvas;
    private UIPanel mPanel;
    private UIListContent mList;
    private UISprite mTipsLabel;
    private UISprite mTalkBubble;
    private UILabel mTalkLabel;
    private UIToggle mTabEveryday;
    private UIToggle mTabAchievement;
    private UIButton mCloseBtn;
    private UIProgressBar mProBar;
    private Transform mActivityGroup;
    private UILabel mActivityNum;
    private UIGrid mGrid;
    /// <summary>
    /// Each dialogue line is stored once per point of weight, so a uniform random pick favours
    /// heavier lines. For example, weights 3 and 1 give four entries, and the first line comes up 3
    /// times in 4.
    /// </summary>
    private ArrayList mTalkArr;
    /// <summary>
    /// Daily task whose award was last requested. OnActiveGeneralAward reads its id, so this must
    /// be set before that notification arrives.
    /// </summary>
    private List_taskValue mRecordDailyTask;
    /// <summary>
    /// Achievement whose award was last requested. OnActiveAchievementAward does nothing while this
    /// is null.
    /// </summary>
    private List_taskValue mAchievementTask;
    /// <summary>
    /// When 1, the next OnGetTask or OnGetAchievement reply keeps the current list and resets this
    /// to 0, so the item just marked claimed stays in place.
    /// </summary>
    private int isUpdate = 0;

    /// <summary>
    /// Chest objects created under mGrid. They are destroyed and rebuilt on every task reply so
    /// repeated replies don't stack chests.
    /// </summary>
    private List<GameObject> mGOList;
    /// <summary>
    /// Mirrors whether the achievement tab badge exists. The navigation flag is removed only when
    /// this and mIsHasDayTask are both false.
    /// </summary>
    private bool mIsHasAchievement;
    private bool mIsHasDayTask;
    /// <summary>
    /// Set to 1 when the claimed achievement reward is its last tier. The end callback then shakes
    /// the screen and sets isUpdate.
    /// </summary>
    private int mIsShock;

    protected override void Start()
    {
        // Widgets must exist before subscribing and before OnSwitching, because the handlers write
        // to them straight away.
        InitializeView();
        mModel = ModelManager.GetModel<BecomeStrongModel>();

        // Each subscription is removed in OnDestroy under the same name and handler.
        mModel.AddObserver("Get_everyday_task_succ", OnGetTask);
        mModel.AddObserver("Active_receive_award_succ", OnActiveReceiveAward);
        mModel.AddObserver("Get_strong_succ", OnGetStrong);
        mModel.AddObserver("Active_general_award_succ", OnActiveGeneralAward);
        mModel.AddObserver("Get_achievement_succ", OnGetAchievement);
        mModel.AddObserver("Active_achievement_award_succ", OnActiveAchievementAward);
        mModel.AddObserver("Update_flag", OnUpdateFlag);

        EventDelegate.Add(mTabEveryday.onChange, OnChangeEveryday);
        EventDelegate.Add(mTabAchievement.onChange, OnChangeAchievement);

        EventDelegate.Add(mCloseBtn.onClick, OnClose);

        // Initial load for whichever tab toggle is already on.
        OnSwitching();
    }

    protected override void OnDestroy()
    {
        // mModel is only assigned in Start, so it is null if the object is destroyed before Start
        // runs.
        if (mModel != null)
        {
            mModel.RemoveObserver("Get_everyday_task_succ", OnGetTask);
            mModel.RemoveObserver("Active_receive_award_succ", OnActiveReceiveAward);
            mModel.RemoveObserver("Get_strong_succ", OnGetStrong);
            mModel.RemoveObserver("Active_general_award_succ", OnActiveGeneralAward);
            mModel.RemoveObserver("Get_achievement_succ", OnGetAchievement);
            mModel.RemoveObserver("Active_achievement_award_succ", OnActiveAchievementAward);
            mModel.RemoveObserver("Update_flag", OnUpdateFlag);
        }
        // Unregisters the per-tick handler so the update manager stops calling into a destroyed
        // object.
        StopTalkTimer();

        base.OnDestroy();
    }

    private void InitializeView()
    {
        mCanvas = UnityHelper.GetSprite(transform, "Canvas");
        mPanel = UnityHelper.Get<UIPanel>(mCanvas, "ScrollView");
        mList = UnityHelper.Get<UIListContent>(mPanel, "ListContent");
        mList.ItemRenderer = Load("BecomeStrongItemRenderer");
        // Chest renderers built in OnGetTask report to this same handler, so one switch serves
        // list items and chests.
        mList.eventHandler = OnListHandler;

        mTipsLabel = UnityHelper.GetSprite(transform, "Canvas/TipsLabel");

        mTalkBubble = UnityHelper.GetSprite(transform, "Canvas/TalkBubble");
        // The bubble stays hidden until a line is spoken.
        mTalkBubble.alpha = 0;
        mTalkLabel = UnityHelper.GetLabel(mTalkBubble, "Label");
        mTalkLabel.text = "[ff9494]I won’t be happy，even if you visit me every day![-]";
        UIEventListener.Get(UnityHelper.GetSprite(mCanvas, "Woman").gameObject).onClick = OnClickWoman;

        mTabEveryday = UnityHelper.Get<UIToggle>(transform, "Canvas/Top/TabEveryday");
        mTabAchievement = UnityHelper.Get<UIToggle>(transform, "Canvas/Top/TabAchievement");

        mCloseBtn = UnityHelper.GetButton(transform, "Canvas/Top/Return");

        mActivityGroup = UnityHelper.Get<Transform>(transform, "Canvas/ActivityGroup");
        mProBar = UnityHelper.Get<UIProgressBar>(mActivityGroup, "ProgressBar");
        mActivityNum = UnityHelper.GetLabel(mActivityGroup, "ActivityBg/ActivityNum");
        mGrid = UnityHelper.Get<UIGrid>(mActivityGroup, "Grid");
        mGOList = new List<GameObject>();

        mTalkArr = new ArrayList();
        List<XmlGirlTalk> list = XmlModel.GetAll<XmlGirlTalk>();
        for (int i = 0; i < list.Count; i++)
        {
            XmlGirlTalk obj = list[i];
            // Rows with zero or negative weight add no entries and can never be picked.
            if (obj.girl_weight > 0)
            {
                for (int j = 0; j < obj.girl_weight; j++)
                {
                    mTalkArr.Add(obj.girl_dialogue);
                }
            }
        }
    }

    void OnGetTask(object data)
    {
        // Tab badges are synced from the model's flags on every task reply, before the list is
        // touched.
        if (mModel.isHasCompletedAchievement)
            SetAchievementFlag(true, 0);
        else
            SetAchievementFlag(false, 0);

        if (mModel.isHasCompletedDayTask)
            SetDayTaskFlag(true, 0);
        else
            SetDayTaskFlag(false, 0);

        EverydayTaskValue obj = data as EverydayTaskValue;

        // The list is replaced only when no claim refresh is pending. After a daily claim the
        // reply just clears isUpdate and keeps the list already updated by
        // OnActiveGeneralAwardEnd.
        if (isUpdate == 0)
            mList.DataProvider = obj.list_task;
        else
            isUpdate = 0;

        // The score is shown as a fraction of 100, so a score of 45 fills the bar to 0.45.
        mProBar.value = obj.score / 100f;
        mActivityNum.text = "[ffff00]Current Activeness :" + obj.score + "[-]";

        if (mGOList.Count > 0)
        {
            for (int i = 0; i < mGOList.Count; i++)
            {
                Destroy(mGOList[i]);
            }
            mGOList.Clear();
        }

        GameObject prefab = Load("ActiveChestItemRenderer");
        for (int i = 0; i < obj.list_score.Count; i++)
        {
            GameObject tmp_obj = Instantiate(prefab) as GameObject;
            tmp_obj.transform.parent = mGrid.transform;
            tmp_obj.transform.localScale = Vector3.one;
            UIActiveChestItemRenderer itemRender = tmp_obj.GetComponent<UIActiveChestItemRenderer>();
            itemRender.Data = obj.list_score[i];
            itemRender.eventHandler = OnListHandler;
            mGOList.Add(tmp_obj);
        }
        // Asks the grid to lay out the newly parented chests on its next update.
        mGrid.repositionNow = true;
    }

    private void OnListHandler(string type, object data)
    {
        switch (type)
        {
            // Finds where value.num sits in the '|'-separated limit list to choose the elite
            // stage. With limits "10|20|30" and num 20, index is 1 and EliteOpenID becomes 20. A
            // single limit, or no match, leaves index at 0.
            case "Jump_Dungeon_module":
                
                List_taskValue value = data as List_taskValue;
                XmlAchievement obj = XmlModel.Get<XmlAchievement>(value.id);
                string[] limitArr = obj.achievement_limit.Split('|');
                int index = 0;
                if (limitArr.Length > 1)
                {
                    for (int i = 0; i < limitArr.Length; i++)
                    {
                        if (value.num == int.Parse(limitArr[i]))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                DungeonModel mDungeonModel = ModelManager.GetModel<DungeonModel>();
                mDungeonModel.EliteOpenID = int.Parse(limitArr[index]);
                mDungeonModel.NodeId = 0;
                ModuleManager.Show("Dungeon");
                break;
            case "Jump_module":
                string moduleName = string.Empty;
                int module_type = 0;
                if (data is XmlEveryday)
                {
                    XmlEveryday fObj = data as XmlEveryday;
                    moduleName = fObj.module_name;
                    module_type = fObj.module_type;

                    // Everyday entry id 2 ignores its module_name and opens MoreActivity with
                    // BoxActivity preselected. Because the renamed module matches no case below,
                    // it is shown unchanged.
                    if (fObj.id == 2)
                    {
                        moduleName = "MoreActivity";
                        MoreActivityModel mMoreModel = ModelManager.GetModel<MoreActivityModel>();
                        mMoreModel.defaultModule = "BoxActivity";
                    }
                }
                else if (data is XmlBestrong)
                {
                    XmlBestrong fObj = data as XmlBestrong;
                    moduleName = fObj.module_name;
                    module_type = fObj.module_type;
                }
                else if (data is XmlAchievement)
                {
                    XmlAchievement fObj = data as XmlAchievement;
                    moduleName = fObj.module_name;
                    module_type = fObj.module_type;
                }

                // Passes module_type to the target module's model before it is shown. Treasure is
                // redirected to Bag with DefaultOpen 1 whatever its type, and Sign is redirected
                // to MoreActivity's Sign page.
                switch (moduleName)
                {
                    case "Treasure":
                        BagModel.DefaultOpen = 1;
                        moduleName = "Bag";
                        break;
                    case "Shop":
                        ShopModel ssm = ModelManager.GetModel<ShopModel>();
                        ssm.ShowType = module_type;
                        break;
                    case "Dungeon":
                        DungeonModel dm = ModelManager.GetModel<DungeonModel>();
                        dm.TabType = module_type;
                        break;
                    case "Friend":
                        FriendModel.ShowType = module_type;
                        break;
                    case "Bag":
                        BagModel.DefaultOpen = module_type;
                        break;
                    case "Formation":
                        FormationModel.openType = module_type;
                        break;
                    case "ArmyGroup":
                        ArmyGroupModel.ShowType = module_type;
                        break;
                    case "Sign":
                        moduleName = "MoreActivity";
                        MoreActivityModel mActivityModel = ModelManager.GetModel<MoreActivityModel>();
                        mActivityModel.defaultModule = "Sign";
                        break;
                }

                ModuleManager.Show(moduleName);
                break;
            case "Receive_awards":
                // Kept so OnActiveGeneralAward can look up the reward by this task's id.
                mRecordDailyTask = data as List_taskValue;
                mModel.DoGetTaskAward(mRecordDailyTask.id);
                break;
            case "Active_receive_award":
                // Unboxes the value, so data must be a boxed int here or the cast throws.
                int active = (int)data;
                mModel.DoGetScoreAward(active);
                break;
            case "Woman_say":
                // The concatenation runs before the as cast, so the colour prefix is joined to
                // data's text and the result is used as a string.
                mTalkLabel.text = "[ff9494]" + data as string;
                mTalkBubble.alpha = 1;
                // Restarts the hide countdown, so each new line stays for the full duration.
                StarTalkTimer();
                break;
            case "Receive_achievement_awards":
                mAchievementTask = data as List_taskValue;
                mModel.DoGetAchievementAward(mAchievementTask.id);
                break;
            default:
                break;
        }
    }

    private void OnSwitching()
    {
        // Screen height scaled to a 640-wide reference with integer division. For example, a
        // 1280x720 screen gives 640*720/1280 = 360.
        int canvasHeigth = 640 * Screen.height / Screen.width;
        // Cleared before the renderer swap so old items are not drawn with the new renderer.
        mList.DataProvider = null;
        float pos_y = 0;
        if (mTabAchievement.value)
        {
            mList.ItemRenderer = Load("AchievementItemRenderer");
            mActivityGroup.gameObject.SetActive(false);
            mCanvas.height = canvasHeigth - 270;
            // Centre for the clip region. With canvasHeigth 1000 the canvas becomes 730 high and
            // pos_y is 1000-730-365+160 = 65.
            pos_y = canvasHeigth - mCanvas.height - mCanvas.height / 2 + 160;
            mModel.DoGetAchievementInfo();
        }
        else if (mTabEveryday.value)
        {
            mList.ItemRenderer = Load("DailyTasksItemRenderer");
            mTipsLabel.spriteName = "title1";
            mActivityGroup.gameObject.SetActive(true);
            mCanvas.height = canvasHeigth - 450;
            mModel.DoGetTaskInfo();
            // The achievement list is also fetched if missing, so OnGetAchievement can set the
            // achievement badge while the daily tab is open.
            if (mModel.GetAchievemenList() == null)
                mModel.DoGetAchievementInfo();
            pos_y = canvasHeigth - mCanvas.height - mCanvas.height / 2 - 180;
        }

        Vector4 tempVec;
        tempVec = new Vector4();
        // Keeps the clip region's x and width, replaces its height with the canvas height, and
        // sets its centre to 20 below pos_y.
        Vector4 tempVecOld = mPanel.baseClipRegion;
        tempVec.x = tempVecOld.x;
        tempVec.z = tempVecOld.z;
        tempVec.w = mCanvas.height;
        tempVec.y = pos_y - 20;
        mPanel.baseClipRegion = tempVec;
        if (mTabAchievement.value)
        {
            // The achievement tab springs the scroll view to y 148, adding a SpringPanel first if
            // the panel has none.
            SpringPanel sp = mPanel.GetComponent<SpringPanel>();
            if (sp == null)
                sp = mPanel.gameObject.AddComponent<SpringPanel>();
            sp.enabled = true;
            sp.target.y = 148;
        }
    }

    private void OnReceiveAwards(object data)
    {
        if (mList.DataProvider == null) return;
        for (int i = 0; i < mList.DataProvider.Count; i++)
        {
            List_taskValue value = mList.DataProvider[i] as List_taskValue;
            if ((int)data == value.id)
            {
                value.finish = 2;
                mList.DataProvider.UpdateItem(value);
                break;
            }
        }
    }

    private void OnActiveReceiveAward(object data)
    {
        // data is the boxed id of the XmlEverydayGift row whose vitality reward is shown.
        XmlEverydayGift obj = XmlModel.Get<XmlEverydayGift>((int)data);
        RewardPopup.Show(GetRewardList(obj.vitality_reward), null, string.Empty);
    }

    /// <summary>
    /// Parses '|'-separated entries of the form "bid,id,num". For example, "1,1001,5|2,2002,1"
    /// yields two values, the first with bid 1, id 1001 and num 5, each converted through
    /// ToValueByBID. An entry with fewer than three fields throws IndexOutOfRangeException, and a
    /// non-numeric field throws FormatException.
    /// </summary>
    private ArrayList GetRewardList(string listStr)
    {
        string[] list = listStr.Split('|');
        ArrayList reArr = new ArrayList();
        for (int i = 0; i < list.Length; i++)
        {
            string[] valueStr = list[i].Split(',');
            ResourceValue value = new ResourceValue();
            value.id = int.Parse(valueStr[1]);
            value.num = int.Parse(valueStr[2]);
            value.bid = int.Parse(valueStr[0]);

            reArr.Add(value.ToValueByBID());
        }
        return reArr;
    }

    private void OnGetStrong(object data)
    {
        mList.DataProvider = data as ListCollection;
    }

    private void OnActiveGeneralAward(object data)
    {
        // Depends on mRecordDailyTask having been set by the Receive_awards branch.
        XmlEveryday obj = XmlModel.Get<XmlEveryday>(mRecordDailyTask.id);
        RewardPopup.Show(GetRewardList(obj.minor_reward), new EventHandler(OnActiveGeneralAwardEnd), string.Empty);
    }

    private void OnActiveGeneralAwardEnd(object data)
    {
        // Marks the item claimed with its animation flag, then sets isUpdate before requesting
        // task info. That reply refreshes the score, chests and badges but leaves the list as it
        // is.
        mRecordDailyTask.showAni = 1;
        mRecordDailyTask.finish = 2;
        mList.DataProvider.UpdateItem(mRecordDailyTask);
        Shake(1.3f, null);
        isUpdate = 1;
        mModel.DoGetTaskInfo();
    }

    private void OnGetAchievement(object data)
    {
        // When no refresh is pending, the list is shown only if the achievement tab is on. The
        // badge is set if any achievement has finish 1 and cleared after a full pass with none. An
        // empty list leaves the badge unchanged.
        if (isUpdate == 0)
        {
            if (mTabAchievement.value)
                mList.DataProvider = mModel.GetAchievemenList();

            if (mModel.GetAchievemenList() != null)
            {
                for (int i = 0; i < mModel.GetAchievemenList().Count; i++)
                {
                    List_taskValue value = mModel.GetAchievemenList()[i] as List_taskValue;
                    if (value.finish == 1)
                    {
                        SetAchievementFlag(true, 0);
                        break;
                    }
                    else if (i == mModel.GetAchievemenList().Count - 1)
                    {
                        SetAchievementFlag(false, 0);
                    }
                }
            }
        }
        else
            isUpdate = 0;
    }

    private void OnActiveAchievementAward(object data)
    {
        if (mAchievementTask == null) return;

        XmlAchievement obj = XmlModel.Get<XmlAchievement>(mAchievementTask.id);
        string[] limitArr = obj.achievement_limit.Split('|');
        int index = 0;
        if (limitArr.Length > 1)
        {
            for (int i = 0; i < limitArr.Length; i++)
            {
                if (mAchievementTask.num == int.Parse(limitArr[i]))
                {
                    index = i;
                    break;
                }
            }
        }
        // The last tier counts as final, and so does a single-entry limit list, since index 0 is
        // then at least 0. For example, limits "10|20|30" with num 30 give index 2, so mIsShock is
        // 1.
        if (index >= limitArr.Length - 1)
            mIsShock = 1;
        else
            mIsShock = 0;

        // Reward tiers follow the same '|' order as the limit tiers, so the same index picks the
        // matching reward.
        string[] rewardArr = obj.reward.Split('|');
        RewardPopup.Show(GetRewardList(rewardArr[index]), new EventHandler(OnActiveAchievementAwardEnd), string.Empty);
    }

    private void OnActiveAchievementAwardEnd(object data)
    {
        // The refresh is requested before isUpdate is set, so the flag affects whichever task or
        // achievement reply is handled after this point.
        mModel.DoGetAchievementInfo();
        mAchievementTask.showAni = 1;
        mAchievementTask.finish = 2;
        mList.DataProvider.UpdateItem(mAchievementTask);
        if (mIsShock == 1)
        {
            Shake(1.3f, null);
            isUpdate = 1;
        }
    }

    private void OnUpdateFlag(object data)
    {
        string flag = data as string;

        // Only turns badges on. Strings other than these two are ignored.
        if (flag == "achievement")
            SetAchievementFlag(true, 0);
        else if (flag == "everyday")
            SetDayTaskFlag(true, 0);
    }

    #region flag setted
    /// <summary>
    /// Adds a single NumberFlag badge to the daily tab, found by name so it is never duplicated,
    /// placed at (63,51) and drawn two depth levels above the tab sprite. Every call in this class
    /// passes num 0, so the count label is never shown. Clearing does nothing when no badge exists.
    /// </summary>
    private void SetDayTaskFlag(bool flag, int num)
    {
        if (mTabEveryday == null)
            return;
        Transform flagTrans = mTabEveryday.transform.Find("NumberFlag");
        if (flag)
        {
            if (flagTrans == null)
            {
                GameObject obj = AssetManager.LoadAtModule("NumberFlag", "City");
                GameObject numFlag = Instantiate(obj) as GameObject;
                numFlag.name = "NumberFlag";
                numFlag.transform.parent = mTabEveryday.transform;
                numFlag.transform.localScale = Vector3.one;
                numFlag.transform.localPosition = new Vector3(63, 51, 0);

                UISprite mTempSprite = mTabEveryday.GetComponent<UISprite>();
                UISprite mFlagSprite = numFlag.GetComponent<UISprite>();
                if (mTempSprite != null)
                {
                    mFlagSprite.depth = mTempSprite.depth + 2;
                }

                if (num > 0)
                {
                    UILabel label = numFlag.GetComponentInChildren<UILabel>();
                    label.text = num.ToString();

                    label.gameObject.SetActive(true);

                }
            }
            mIsHasDayTask = true;
        }
        else
        {
            if (flagTrans != null)
            {
                // Clearing the daily badge resets the model's day-task flag.
                mModel.isHasCompletedDayTask = false;
                Destroy(flagTrans.gameObject);
                mIsHasDayTask = false;
                if (!mIsHasDayTask && !mIsHasAchievement)
                    NavigationHelper.RemoveFlag("BecomeStrong");
            }
        }
    }

    /// <summary>
    /// Unlike SetDayTaskFlag, setting the flag also sets the model's isHasCompletedAchievement to
    /// true, even when the badge already exists.
    /// </summary>
    private void SetAchievementFlag(bool flag, int num)
    {
        if (mTabAchievement != null)
        {
            Transform flagTrans = mTabAchievement.transform.Find("NumberFlag");
            if (flag)
            {
                mModel.isHasCompletedAchievement = true;

                if (flagTrans == null)
                {
                    GameObject obj = AssetManager.LoadAtModule("NumberFlag", "City");
                    GameObject numFlag = Instantiate(obj) as GameObject;
                    numFlag.name = "NumberFlag";
                    numFlag.transform.parent = mTabAchievement.transform;
                    numFlag.transform.localScale = Vector3.one;
                    numFlag.transform.localPosition = new Vector3(63, 51, 0);

                    UISprite mTempSprite = mTabAchievement.GetComponent<UISprite>();
                    UISprite mFlagSprite = numFlag.GetComponent<UISprite>();
                    if (mTempSprite != null)
                    {
                        mFlagSprite.depth = mTempSprite.depth + 2;
                    }

                    if (num > 0)
                    {
                        UILabel label = numFlag.GetComponentInChildren<UILabel>();
                        label.text = num.ToString();

                        label.gameObject.SetActive(true);

                    }
                }
                mIsHasAchievement = true;
            }
            else
            {
                if (flagTrans != null)
                {
                    mModel.isHasCompletedAchievement = false;
                    Destroy(flagTrans.gameObject);
                    mIsHasAchievement = false;
                    if (!mIsHasDayTask && !mIsHasAchievement)
                        NavigationHelper.RemoveFlag("BecomeStrong");
                }
            }
        }
    }

    #endregion

    private void OnClickWoman(GameObject go)
    {
        // The integer Range excludes its upper bound, so the index falls within the array. An
        // empty array still yields index 0, and the lookup then throws.
        int index = UnityEngine.Random.Range(0, mTalkArr.Count);
        mTalkLabel.text = "[ff9494]" + mTalkArr[index] as string;
        mTalkBubble.alpha = 1;
        StarTalkTimer();
    }

    /// <summary>
    /// Chains three one-shot tweens on this object: down 10, then left 5, then right 5. Durations
    /// are divided by speed, so speed 1.3 gives about 0.031, 0.023 and 0.046 seconds. onFinish runs
    /// before the position snaps back to where it started.
    /// </summary>
    public void Shake(float speed, EventDelegate.Callback onFinish)
    {
        Vector3 original = transform.localPosition;
        float offset = -10;

        TweenPosition tween = TweenPosition.Begin(this.gameObject, 0.04f / speed, original + new Vector3(0, offset, 0));
        EventDelegate.Add(tween.onFinished, delegate()
        {
            tween = TweenPosition.Begin(this.gameObject, 0.03f / speed, original + new Vector3(-5f, offset, 0f));
            EventDelegate.Add(tween.onFinished, delegate()
            {
                tween = TweenPosition.Begin(this.gameObject, 0.06f / speed, original + new Vector3(5f, offset, 0f));
                EventDelegate.Add(tween.onFinished, delegate()
                {
                    if (onFinish != null)
                        onFinish.Invoke();
                    transform.localPosition = original;
                }, true);
            }, true);
        }, true);
    }

    #region  Talk Timer

    void StarTalkTimer()
    {
        StopTalkTimer();
        ttime = 5;
        // The handler is removed first, so only one countdown is ever registered.
        UpdateManager.GetInstance().AddTimerHandler(StarTalkTimerHandler, 1, -1);
    }

    void StarTalkTimerHandler()
    {
        if (ttime > 0)
        {
            ttime--;
        }
        else
        {
            StopTalkTimer();
            HideTalkBubble();
        }
    }

    void StopTalkTimer()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(StarTalkTimerHandler);
    }

    void HideTalkBubble()
    {
        mTalkBubble.alpha = 0;
    }

    #endregion

    #region button event
    private void OnChangeEveryday()
    {
        OnSwitching();
    }

    private void OnChangeAchievement()
    {
        OnSwitching();
    }

    private void OnClose()
    {
        // Closing returns to the Main module.
        ModuleManager.Show("Main");
    }

    #endregion
}
