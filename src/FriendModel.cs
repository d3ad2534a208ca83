// Friend protocol (module CMD.CMD_MODULE.CMD_FRIEND = 11):
//   11,1 friend mail  request {suser_id, content}  reply {actionResult}
// A failed reply's msg is shown to the player.

/// <summary>
/// Friends: the tab the Friend screen opens on (ShowType) and the friend request mail.
/// </summary>
public class FriendModel : Model
{
    private const int CMD_SEND_FRIEND_MAIL = 1;

    public static int ShowType;

    public FriendModel()
    {
        SocketManager.GetInstance().RegisterCallback((int)CMD.CMD_MODULE.CMD_FRIEND, CMD_SEND_FRIEND_MAIL, SendFriendMailCallback);
    }

    public void DoSendFriendMail(ASObject args)
    {
        SocketManager.GetInstance().PushMessage((int)CMD.CMD_MODULE.CMD_FRIEND, CMD_SEND_FRIEND_MAIL, args);
    }

    private void SendFriendMailCallback(ASObject response, ASObject request)
    {
        ActionResult.Check(response, true, true);
    }
}
