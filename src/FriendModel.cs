// Friend protocol (module CMD.CMD_MODULE.CMD_FRIEND = 11):
//   11,1 friend mail       request {suser_id, content}  reply {actionResult}
//   11,2 a player's line-up request {user_id}           reply {actionResult, nickname, heroes [{hero_id, level}]}
// A failed reply's msg is shown to the player.

/// <summary>
/// Friends: the tab the Friend screen opens on (ShowType), the friend request mail and a player's
/// line-up ("PlayerLineupResult").
/// </summary>
public class FriendModel : Model
{
    private const int CMD_SEND_FRIEND_MAIL = 1;
    private const int CMD_PLAYER_LINEUP = 2;

    public static int ShowType;

    public FriendModel()
    {
        SocketManager.GetInstance().RegisterCallback((int)CMD.CMD_MODULE.CMD_FRIEND, CMD_SEND_FRIEND_MAIL, SendFriendMailCallback);
        SocketManager.GetInstance().RegisterCallback((int)CMD.CMD_MODULE.CMD_FRIEND, CMD_PLAYER_LINEUP, PlayerLineupCallback);
    }

    public void DoSendFriendMail(ASObject args)
    {
        SocketManager.GetInstance().PushMessage((int)CMD.CMD_MODULE.CMD_FRIEND, CMD_SEND_FRIEND_MAIL, args);
    }

    private void SendFriendMailCallback(ASObject response, ASObject request)
    {
        ActionResult.Check(response, true, true);
    }

    public void DoGetPlayerLineup(object userId)
    {
        ASObject request = new ASObject();
        request["user_id"] = userId;
        SocketManager.GetInstance().PushMessage((int)CMD.CMD_MODULE.CMD_FRIEND, CMD_PLAYER_LINEUP, request);
    }

    private void PlayerLineupCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response, true, true))
        {
            NotifyAnObserver("PlayerLineupResult", response);
        }
    }
}
