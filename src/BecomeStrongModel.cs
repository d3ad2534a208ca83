/*
 * Client side of the daily task and achievement requests. The Do methods send requests, and the
 * callbacks registered in the constructor turn successful replies into observer notifications. The
 * task list reply becomes an EverydayTaskValue with its score and chest list. The achievement
 * reply is kept in mAchievementList for GetAchievemenList. Both list replies also set a flag
 * telling whether any entry is done but not yet claimed, and award replies notify with the id
 * taken from their request.
 */
using System.Collections.Generic;

// Daily task protocol (module 12); every reply carries actionResult {result (1 = ok), msg}:
//   12,1 daily tasks        request {}    reply {actionResult, list_task [{id, num, finish}], score, list_score [{id, finish}]}
//   12,2 task award         request {id}  reply {actionResult}
//   12,3 activeness chest   request {id}  reply {actionResult}
//   12,4 achievements       request {}    reply {actionResult, list_task [{id, num, finish}]}
//   12,5 achievement award  request {id}  reply {actionResult}
// finish: 0 under way, 1 done (the award can be claimed), 2 claimed. A failed reply's msg is shown.
/// <summary>
/// Daily tasks, activeness chests and achievements of the tasks screen (BecomeStrongController).
/// </summary>
public class BecomeStrongModel : Model
{
    private const int MODULE = 12;
    private const int CMD_TASKS = 1;
    private const int CMD_TASK_AWARD = 2;
    private const int CMD_SCORE_AWARD = 3;
    private const int CMD_ACHIEVEMENTS = 4;
    private const int CMD_ACHIEVEMENT_AWARD = 5;

    /// <summary>
    /// Set only by a successful list reply. It is false until then, and false after a reply in
    /// which no entry has finish 1.
    /// </summary>
    public bool isHasCompletedAchievement;
    public bool isHasCompletedDayTask;

    /// <summary>
    /// Null until the first successful achievement reply; each later reply replaces it.
    /// </summary>
    private ListCollection mAchievementList;

    public BecomeStrongModel()
    {
        SocketManager socket = SocketManager.GetInstance();
        socket.RegisterCallback(MODULE, CMD_TASKS, GetTaskInfoCallback);
        socket.RegisterCallback(MODULE, CMD_TASK_AWARD, GetTaskAwardCallback);
        socket.RegisterCallback(MODULE, CMD_SCORE_AWARD, GetScoreAwardCallback);
        socket.RegisterCallback(MODULE, CMD_ACHIEVEMENTS, GetAchievementInfoCallback);
        socket.RegisterCallback(MODULE, CMD_ACHIEVEMENT_AWARD, GetAchievementAwardCallback);
    }

    public ListCollection GetAchievemenList()
    {
        return mAchievementList;
    }

    public void DoGetTaskInfo()
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_TASKS, new ASObject());
    }

    public void DoGetTaskAward(int id)
    {
        PushId(CMD_TASK_AWARD, id);
    }

    public void DoGetScoreAward(int id)
    {
        PushId(CMD_SCORE_AWARD, id);
    }

    public void DoGetAchievementInfo()
    {
        SocketManager.GetInstance().PushMessage(MODULE, CMD_ACHIEVEMENTS, new ASObject());
    }

    public void DoGetAchievementAward(int id)
    {
        PushId(CMD_ACHIEVEMENT_AWARD, id);
    }

    /// <summary>
    /// Shared by the three award requests, whose only argument is the chosen id.
    /// </summary>
    private void PushId(int cmd, int id)
    {
        ASObject args = new ASObject();
        args["id"] = id;
        SocketManager.GetInstance().PushMessage(MODULE, cmd, args);
    }

    private void GetTaskInfoCallback(ASObject response, ASObject request)
    {
        // On a failed result nothing is notified, and the flags and list keep their old values.
        if (ActionResult.Check(response, ActionResult.Type.LABEL))
        {
            EverydayTaskValue value = new EverydayTaskValue();
            value.list_task = TaskList(response["list_task"]);
            // score is cast straight to int, so the reply must hold an integer there.
            value.score = (int)response["score"];
            value.list_score = ObjectHelper.Get<List<List_taskValue>>(response["list_score"]);
            isHasCompletedDayTask = HasCompleted(value.list_task);
            NotifyAnObserver("Get_everyday_task_succ", value);
        }
    }

    private void GetTaskAwardCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, ActionResult.Type.LABEL))
        {
            // The id comes from the request this reply answers, since the reply holds only
            // actionResult.
            NotifyAnObserver("Active_general_award_succ", request["id"]);
        }
    }

    private void GetScoreAwardCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, ActionResult.Type.LABEL))
        {
            NotifyAnObserver("Active_receive_award_succ", request["id"]);
        }
    }

    private void GetAchievementInfoCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, ActionResult.Type.LABEL))
        {
            // Stored before the flag and the notification, so an observer calling
            // GetAchievemenList sees the new list.
            mAchievementList = TaskList(response["list_task"]);
            isHasCompletedAchievement = HasCompleted(mAchievementList);
            NotifyAnObserver("Get_achievement_succ", mAchievementList);
        }
    }

    private void GetAchievementAwardCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, ActionResult.Type.LABEL))
        {
            NotifyAnObserver("Active_achievement_award_succ", request["id"]);
        }
    }

    private static ListCollection TaskList(object data)
    {
        return new ListCollection(ObjectHelper.Get<List<List_taskValue>>(data));
    }

    /// <summary>
    /// Stops at the first entry with finish 1. Claimed entries (2) and entries under way (0) don't
    /// count, and an empty list gives false.
    /// </summary>
    private static bool HasCompleted(ListCollection list)
    {
        foreach (List_taskValue value in list)
        {
            if (value.finish == 1)
            {
                return true;
            }
        }
        return false;
    }
}
