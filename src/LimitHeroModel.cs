/*
 * Client model for the time-limited hero feature. The constructor registers two socket callbacks
 * with the SocketManager. DoInitialize and DoBuy push the list and buy requests. The replies
 * update the cached LimitHeroValue and notify observers by event name. A list reply replaces the
 * whole cache, and a buy reply patches fields of that same cache in place.
 */
using UnityEngine;

// Time-limited hero (module SocketModuleType.LimitHero = 35, commands LimitHeroApi):
//   35,1 list request {}  reply {actionResult, listVO {my_rank, my_core, next_num, gold_cost, free_time,
//                               heroList [hero id], rankListVO [{rank, nickname, score}]}}
//   35,2 buy  request {type} (2: one summon)
//             reply {actionResult, listVO {heroid, my_rank, my_core, next_num, gold_cost, free_time},
//                    rankListVO [rows added to the ranking]}

public class LimitHeroModel : Model
{
    #region Member

    LimitHeroValue mData;

    #endregion

    #region Override
    SocketManager mSocketManager;
    public LimitHeroModel()
    {
        mSocketManager = SocketManager.GetInstance();

        mSocketManager.RegisterCallback((int)SocketModuleType.LimitHero, (int)LimitHeroApi.LimitHeroListApi,InitCallback,true);
        mSocketManager.RegisterCallback((int)SocketModuleType.LimitHero, (int)LimitHeroApi.BuyApi,BuyCallback,true);
    }
    #endregion

    #region Method

    /// <summary>
    /// Only a result of exactly 1 counts as success here. Any other result shows result.msg in a
    /// LabelAlert and keeps the old cache.
    /// </summary>
    private void InitCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if(result.result == 1)
        {
            // The event name tells observers whether this is the first list load ("Initialize") or
            // a later refresh ("Update"). The check is made before mData is replaced.
            bool bUpdateFlag = mData != null;

            mData = ObjectHelper.Get<LimitHeroValue>(response["listVO"]);

            if (bUpdateFlag)
                NotifyAnObserver("Update");
            else
                NotifyAnObserver("Initialize");
        }
        else
        {
            LabelAlert.Show(result.msg);
        }
    }

    private void BuyCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        // The buy reply writes into the existing mData, so a list reply must have arrived first,
        // through DoInitialize.
        if (ActionResult.Check(result))
        {
            ASObject listVO = response["listVO"] as ASObject;
            int heroid = (int)listVO["heroid"];
            mData.my_rank = (int)listVO["my_rank"];
            mData.my_core = (int)listVO["my_core"];
            mData.next_num = (int)listVO["next_num"];
            mData.gold_cost = (int)listVO["gold_cost"];
            mData.free_time = (int)listVO["free_time"];
            // The ranking rows from the reply are applied to the existing rankListVO through
            // ObjectHelper.SetValue rather than by replacing the list.
            ObjectHelper.SetValue(mData.rankListVO,response["rankListVO"]);
            // The summoned hero id goes to observers as the event argument.
            NotifyAnObserver("BuySucced",heroid);
        }
    }
    #endregion

    #region Call
    public LimitHeroValue Data
    {
        get { return mData; }
    }

    public void DoInitialize()
    {
        mSocketManager.PushMessage((int)SocketModuleType.LimitHero, (int)LimitHeroApi.LimitHeroListApi);
    }

    public void DoBuy(int type)
    {
        ASObject data = new ASObject();
        data.Add("type", type);
        mSocketManager.PushMessage((int)SocketModuleType.LimitHero, (int)LimitHeroApi.BuyApi, data);
    }
    #endregion
}
