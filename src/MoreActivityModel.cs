/*
 * Holds a fixed catalog of event entries and merges the server's list of active events into it.
 * The constructor registers the reply handler for message 24/12 and builds the catalog.
 * DoAwesomeActivityActive sends the request; the reply updates each matched entry's status and
 * icon, sets the city red-dot flag and passes the entries to show to observers of
 * "Init_more_activity_succ". GetActivityData and selectID serve the controller that shows the
 * list.
 */
using System;
using System.Collections.Generic;
using WP;

public class MoreActivityModel : Model
{

    /// <summary>
    /// Module name of the entry the list should select first; the controller reads it and clears it
    /// when its window closes.
    /// </summary>
    public string defaultModule;
    SocketManager mSocketManager;
    /// <summary>
    /// Built once in InitModel; the same objects are handed to the list, so status, select and icon
    /// changes made anywhere are seen by every holder.
    /// </summary>
    private List<MoreActivityBtnValue> mActivitylist;
    /// <summary>
    /// Id of the entry last shown by the controller; -1 until one is selected.
    /// </summary>
    public int selectID = -1;
    public MoreActivityModel()
    {
        mSocketManager = SocketManager.GetInstance();

        mSocketManager.RegisterCallback(24, 12, AwesomeActivityActiveCallback, true);

        InitModel();
    }
    private void AwesomeActivityActiveCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (result.result == 1)
        {
            List<MoreActivityActiveValue> data = new List<MoreActivityActiveValue>();
            ObjectHelper.SetValue(data, response["active"]);
            ListCollection dataList = new ListCollection();
            bool redDot = false;
            // Entries are listed in the server's order, not the catalog's. Server ids with no
            // catalog entry are skipped, and catalog entries the server does not mention keep
            // their earlier status.
            for (int i = 0; i < data.Count; i++)
            {
                for (int k = 0; k < mActivitylist.Count; k++)
                {
                    if (mActivitylist[k].id == data[i].id)
                    {
                        // status keeps the server's active value; the item renderer shows a red
                        // dot when it is 1.
                        mActivitylist[k].status = data[i].active;
                        // Any nonzero active value puts the entry in the list, but only 1 turns on
                        // the red dot. Example: active values 1, 2 and 0 list the first two
                        // entries and set the red dot.
                        if (data[i].active != 0)
                        {
                            dataList.Add(mActivitylist[k]);
                        }
                        if (data[i].active == 1)
                        {
                            redDot = true;
                        }
                        // For example, ctype 3 replaces the icon with "3_Icon"; the change stays
                        // on the catalog entry for later replies.
                        if (data[i].ctype > 0)
                        {
                            mActivitylist[k].activityIcon = BtnValueName(data[i].ctype);
                        }
                        // Stops at the first match, so each server entry updates at most one
                        // catalog entry.
                        break;
                    }

                }
            }

            CityModel mCityModel = ModelManager.GetModel<CityModel>();
            // redDot is true when at least one matched entry had active equal to 1.
            mCityModel.UpdateFlag("MoreActivity", redDot, 0);
            NotifyAnObserver("Init_more_activity_succ", dataList);
        }
        else
        {
            Alert.Show(result.msg);
        }


    }

    /// <summary>
    /// 查询活动
    /// </summary>
    public MoreActivityBtnValue GetActivityData(string module)
    {
        if (mActivitylist == null)
        {
            return null;
        }
        // Searches the whole catalog, not only listed entries, and returns the first entry with
        // that module name; for the shared names "WelfareActivity" and "CommonActivity" that is
        // always the entry with id 10 or 26.
        for (int i = 0; i < mActivitylist.Count; i++)
        {
            MoreActivityBtnValue data = mActivitylist[i];
            if (data.moduleName == module)
            {
                return data;
            }

        }
        return null;
    }

    public void DoAwesomeActivityActive()
    {
        ASObject obj = new ASObject();
        // The request carries an empty object; the reply arrives in AwesomeActivityActiveCallback.
        mSocketManager.PushMessage(24, 12, obj);

    }


    private void InitModel()
    {
        // Each entry pairs a display name, the module opened for it, an icon sprite and the id
        // used to match server replies; the order here is the search order of GetActivityData.
        mActivitylist = new List<MoreActivityBtnValue>();
        MoreActivityBtnValue item = new MoreActivityBtnValue();
        item.activityName = "eat fruits";
        item.moduleName = "EatFruit";
        item.activityIcon = "Eat_fruit_Icon";
        item.id = 1;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "First Top-up";
        item.moduleName = "FirstCharge";
        item.activityIcon = "FirstChargeIcon";
        item.id = 2;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "growth plan";
        item.moduleName = "GrowthProject";
        item.activityIcon = "Growth_Plan_Icon";
        item.id = 3;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Top-up Giveback";
        item.moduleName = "AccPay";
        item.activityIcon = "Acc_Pay_Icon";
        item.id = 4;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Consumer Rebate";
        item.moduleName = "AccConsume";
        item.activityIcon = "Acc_Consume_Icon";
        item.id = 5;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Top-up Giveaway";
        item.moduleName = "RechargeRelax";
        item.activityIcon = "Recharge_Relax_Icon";
        item.id = 6;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Summon Treasure";
        item.moduleName = "Wishing";
        item.activityIcon = "Wishing_Icon";
        item.id = 9;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Time-limited Holy Warrior";
        item.moduleName = "LimitHero";
        item.activityIcon = "LimitHeroIcon";
        item.id = 8;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Monthly Card";
        item.moduleName = "MonthCard";
        item.activityIcon = "MonthCard_Icon";
        item.id = 18;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "VIPBenefit";
        item.moduleName = "VipWelfare";
        item.activityIcon = "VIP_Welfare_Icon";
        item.id = 19;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Peach Orchard Time-limited Double Reward";
        // Ids 10 to 14, 20 and 21 all open this same module; only their id, which the controller
        // stores in selectID before showing the module, tells them apart.
        item.moduleName = "WelfareActivity";
        item.activityIcon = "peach_x2";
        item.id = 10;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Arena Double Reward";
        item.moduleName = "WelfareActivity";
        item.activityIcon = "arena_x2";
        item.id = 11;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Exp Treasure double challenge times.";
        item.moduleName = "WelfareActivity";
        item.activityIcon = "treasure_exp_x2";
        item.id = 12;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Latest events";
        item.moduleName = "WelfareActivity";
        item.activityIcon = "new";
        item.id = 13;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Demon Seal Tower Clearance Reward";
        item.moduleName = "WelfareActivity";
        item.activityIcon = "tower_x2";
        item.id = 14;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Exp Ginseng double challenge times.";
        item.moduleName = "WelfareActivity";
        item.activityIcon = "hero_exp_x2";
        item.id = 20;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Wealth God challenge times double";
        item.moduleName = "WelfareActivity";
        item.activityIcon = "money_x2";
        item.id = 21;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Lucky Draw and Win";
        item.moduleName = "HeroPresents";
        item.activityIcon = "2_Icon";
        item.id = 15;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Opening Chest and Win";
        item.moduleName = "BoxPresents";
        item.activityIcon = "1_Icon";
        item.id = 16;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Luxury Lucky Draw";
        item.moduleName = "LuxuryDraw";
        item.activityIcon = "LuxuryDraw_Icon";
        item.id = 22;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Share bliss";
        item.moduleName = "ShareBliss";
        item.activityIcon = "share_bliss_Icon";
        item.id = 25;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Lucky wheel";
        item.moduleName = "LuckyPlate";
        item.activityIcon = "zhuanpan_Icon";
        item.id = 24;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Check-in";
        item.moduleName = "Sign";
        item.activityIcon = "lianxu_Icon";
        item.id = 30;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "General event1";
        // The three general entries, ids 26 to 28, likewise share one module and one icon and
        // differ only in id and name.
        item.moduleName = "CommonActivity";
        item.activityIcon = "lianxu_Icon";
        item.id = 26;
        mActivitylist.Add(item);
        item = new MoreActivityBtnValue();
        item.activityName = "General event2";
        item.moduleName = "CommonActivity";
        item.activityIcon = "lianxu_Icon";
        item.id = 27;
        mActivitylist.Add(item);
        item = new MoreActivityBtnValue();
        item.activityName = "General event3";
        item.moduleName = "CommonActivity";
        item.activityIcon = "lianxu_Icon";
        item.id = 28;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Grocery";
        item.moduleName = "SundriesShop";
        item.activityIcon = "zahuodian_Icon";
        item.id = 29;
        mActivitylist.Add(item);

        item = new MoreActivityBtnValue();
        item.activityName = "Lucky Box";
        item.moduleName = "BoxActivity";
        item.activityIcon = "BoxActivity_Icon";
        item.id = 31;
        mActivitylist.Add(item);
    }

    string BtnValueName(int ctype)
    {
        // For example, ctype 12 gives "12_Icon".
        string iconName = ctype + "_Icon";
        return iconName;
    }

}
