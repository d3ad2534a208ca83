/// <summary>
/// Keeps the client's mail list and runs the mail requests over SocketManager. Each Do method
/// pushes a message, and the callback registered in the constructor for that module and command
/// reads the reply's ActionResult, updates mAllMail and notifies observers by name. mAllMail fills
/// page by page from list replies, and the Get methods return it whole or filtered by status.
/// mMailData carries the arguments of the last ctype or family-invite request to its callback.
/// GetStatusList and GetMail read mAllMail without a null check, so CreateAllMail or a first list
/// reply must come first.
/// </summary>
public class MailModel : Model
{
    private SocketManager mSocketManager;
    private ListCollection mAllMail;
    /// <summary>
    /// CreateAllMail sets this and each successful list reply clears it; while it is true,
    /// DoGetMailList asks the server instead of reusing mAllMail.
    /// </summary>
    public bool invalidate;

    /// <summary>
    /// Page counters for the four tabs; within this class they are only ever set to 1.
    /// </summary>
    public int allPage;
    public int fightPage;
    public int friendsPage;
    public int familyPage;

    /// <summary>
    /// Holds only the latest DoAssetFamilyInvite or DoDealMailCtypel arguments, so overlapping
    /// requests are both applied with the newer ones.
    /// </summary>
    private ASObject mMailData;

    public MailModel()
    {
        mSocketManager = SocketManager.GetInstance();
        mSocketManager.RegisterCallback((int)CMD.CMD_MODULE.CMD_MAIL, 1, GetMailListCallback);
        mSocketManager.RegisterCallback((int)CMD.CMD_MODULE.CMD_MAIL, 3, SendNewMailCallback);
        mSocketManager.RegisterCallback((int)CMD.CMD_MODULE.CMD_MAIL, 5, DealMailCtypeCallback);
        mSocketManager.RegisterCallback((int)CMD.CMD_MODULE.CMD_FAMILY, 25, AssetFamilyInviteCallback);
        mSocketManager.RegisterCallback((int)CMD.CMD_MODULE.CMD_MAIL, 2, InformOpenCallback);

        allPage = 1;
        fightPage = 1;
        friendsPage = 1;
        familyPage = 1;
    }

    private void GetMailListCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);

        if (actionResult.result == 1)
        {
            object[] mailArray = (object[])response["mailInfoVO"];

            // An empty page after the list exists leaves the list unchanged and clears invalidate,
            // so the cache is kept.
            if (mAllMail != null && mailArray.Length == 0)
            {
                LabelAlert.Show("No more mails");
                invalidate = false;
                NotifyAnObserver("No_mail", null);
                return;
            }

            // A status-110 entry is appended whenever a page leaves 10 or more mails, so a count
            // above 10 means the last entry is that one and it is dropped first. For example, 11
            // entries become 10, a page of 10 makes 20, and the entry is re-added for 21.
            if (mAllMail != null && mAllMail.Count > 10)
            {
                mAllMail.RemoveAt(mAllMail.Count - 1);
            }

            if (mAllMail == null)
            {
                mAllMail = new ListCollection();
            }

            for (int i = 0; i < mailArray.Length; i++)
            {
                MailInfoValue mailVO = ObjectHelper.Get<MailInfoValue>(mailArray[i]);
                // mAllMail is created above when the first page arrives before CreateAllMail.
                mAllMail.Add(mailVO);
            }

            // A first page of 9 gets no extra entry, while a first page of 10 ends with 11
            // entries.
            if (mAllMail.Count >= 10)
            {
                MailInfoValue mailVO = new MailInfoValue();
                mailVO.status = 110;
                mAllMail.Add(mailVO);
            }

            invalidate = false;

            NotifyAnObserver("Get_mail_list_succ", null);

            // Every successful list reply is followed by a command 2 message with an empty body.
            DoInformOpen();
        }
        else
        {
            LabelAlert.Show(actionResult.msg);
        }
    }

    public void CreateAllMail()
    {
        mAllMail = new ListCollection();
        invalidate = true;

        allPage = 1;
        fightPage = 1;
        friendsPage = 1;
        familyPage = 1;
    }

    public void DoGetMailList(ASObject args)
    {
        // Fetches when nothing is cached or invalidate is set. Otherwise it answers at once with
        // the same notice a server reply gives.
        if (mAllMail == null || invalidate)
        {
            mSocketManager.PushMessage((int)CMD.CMD_MODULE.CMD_MAIL, 1, args);
        }
        else
        {
            NotifyAnObserver("Get_mail_list_succ", null);
        }
    }


    private void InformOpenCallback(ASObject response, ASObject request)
    {
        // The result is read from the response itself, not from its actionResult field as in the
        // list reply.
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response);

        if (actionResult.result == 1)
        {
          
        }
        else
        {
            LabelAlert.Show(actionResult.msg);
        }
    }

    public void DoInformOpen()
    {
        ASObject kvBodyObject = new ASObject();
        mSocketManager.PushMessage((int)CMD.CMD_MODULE.CMD_MAIL, 2, kvBodyObject);
    }

    private void AssetFamilyInviteCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response);

        if (actionResult.result == 1)
        {
            // The saved tid is matched against mail ids, and the saved agree value becomes that
            // mail's ctype.
            MailInfoValue mailValue = GetMail((int)mMailData["tid"]);
            if (mailValue != null)
            {
                mailValue.ctype = (int)mMailData["agree"];
            }

            mAllMail.UpdateItem(mailValue);

            LabelAlert.Show(actionResult.msg);

            NotifyAnObserver("Update_mail", null);
        }
        else
        {
            LabelAlert.Show(actionResult.msg);
        }
    }

    public void DoAssetFamilyInvite(ASObject args)
    {
        // Stored before sending because the reply finds its mail only through these arguments.
        mMailData = args;
        mSocketManager.PushMessage((int)CMD.CMD_MODULE.CMD_FAMILY, 25, args);
    }

    private void SendNewMailCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response);

        if (actionResult.result == 1)
        {
            LabelAlert.Show(actionResult.msg);
        }
        else
        {
            LabelAlert.Show(actionResult.msg);
        }
    }

    public void DoSendNewMail(ASObject args)
    {
        mSocketManager.PushMessage((int)CMD.CMD_MODULE.CMD_MAIL, 3, args);
    }

    private void DealMailCtypeCallback(ASObject response, ASObject request)
    {
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response);

        if (actionResult.result == 1)
        {
            // Applies the saved ctype to the mail with the saved id, and passes that mail with the
            // notice.
            MailInfoValue mailValue = GetMail((int)mMailData["id"]);
            if (mailValue != null)
            {
                mailValue.ctype = (int)mMailData["ctype"];
            }

            mAllMail.UpdateItem(mailValue);

            NotifyAnObserver("Update_mail", mailValue);
        }
        else
        {
            LabelAlert.Show(actionResult.msg);
        }
    }

    public void DoDealMailCtypel(ASObject args)
    {
        mMailData = args;
        mSocketManager.PushMessage((int)CMD.CMD_MODULE.CMD_MAIL, 5, args);
    }


    public ListCollection GetAllMail()
    {
        return mAllMail;
    }

    public ListCollection GetFightMail()
    {
        return GetStatusList((int)MailValue.FIGHT);
    }

    public ListCollection GetFriendMail()
    {
        return GetStatusList((int)MailValue.FRIEND);
    }

    public ListCollection GetFamliyMail()
    {
        return GetStatusList((int)MailValue.FAMILY);
    }

    private ListCollection GetStatusList(int status)
    {
        ListCollection fightList = new ListCollection();
        for (int i = 0; i < mAllMail.Count; i++)
        {
            MailInfoValue value = mAllMail[i] as MailInfoValue;
            if (value.status == status)
            {
                fightList.Add(mAllMail[i]);
            }
        }
        // Adds the first status-MORE entry only when the filtered list already has 10 or more
        // mails. For example, 12 fight mails give 13 entries and 4 give 4.
        for (int i = 0; i < mAllMail.Count; i++)
        {
            MailInfoValue value = mAllMail[i] as MailInfoValue;
            if (value.status == (int)MailValue.MORE && fightList.Count >= 10)
            {
                fightList.Add(mAllMail[i]);
                break;
            }
        }

        return fightList;
    }

    private MailInfoValue GetMail(int id)
    {
        // A linear search that returns the first mail with this id, or null.
        for (int i = 0; i < mAllMail.Count; i++)
        {
            MailInfoValue valueOne = mAllMail[i] as MailInfoValue;
            if (valueOne.id == id)
            {
                return (mAllMail[i] as MailInfoValue);
            }
        }

        return null;
    }
}
