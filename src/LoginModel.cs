/*
 * Drives sign-in. It reads the config and server-list XML, keeps the chosen server, sends login,
 * register, enter and create requests over the shared socket, and reports each outcome to
 * observers by name. Every request except create first goes through Connect, which reuses the open
 * socket only while it points at the chosen server's host and port. mAccount holds the credentials
 * that DoEnter later resends, so a login, direct or from the platform SDK, must set it first.
 * mEnterAfterLogin chains a successful login straight into entering the game, and is cleared once
 * used.
 */
using System;
using System.Xml;

// Login protocol (module 1), on the socket of the chosen server:
//   1,1 login    request {username, password}  reply {actionResult}
//   1,2 register request {username, password}  reply {actionResult}
//   1,3 enter    request {username, password, channel}
//                reply {actionResult, is_new (1: create a character), xmlpath, xmlversion, scriptversion (optional)}
//   1,4 create   request {name}                 reply {actionResult}; on success the game is entered as after 1,3
// actionResult is {result (1 = ok), msg}; a failed reply's msg is what the player is shown.
public class LoginModel : Model
{
    private const int MODULE = 1;
    private const int CMD_LOGIN = 1;
    private const int CMD_REGISTER = 2;
    private const int CMD_ENTER = 3;
    private const int CMD_CREATE = 4;

    public ListCollection ChannelCollection;
    public ChannelValue ChannelValue = new ChannelValue();
    public ChannelValue LastChannel1 = new ChannelValue();
    public ChannelValue LastChannel2 = new ChannelValue();

    /// <summary>
    /// Starts as an empty account, so DoPlatformLogin and DoEnter always have an object to pass or
    /// read.
    /// </summary>
    private AccountValue mAccount = new AccountValue();
    /// <summary>
    /// Set only by a platform sign-in that doesn't name its own account. DoLogin sets it to false.
    /// </summary>
    private bool mEnterAfterLogin;
    /// <summary>
    /// mHost and mPort record where the socket was last connected, which lets Connect notice that a
    /// different server was chosen.
    /// </summary>
    private string mHost;
    private int mPort;

    public LoginModel()
    {
        SocketManager socket = SocketManager.GetInstance();
        socket.RegisterCallback(MODULE, CMD_LOGIN, LoginCallback, false);
        socket.RegisterCallback(MODULE, CMD_REGISTER, RegisterCallback, false);
        socket.RegisterCallback(MODULE, CMD_ENTER, EnterCallback, false);
        socket.RegisterCallback(MODULE, CMD_CREATE, CreateCallback, false);
    }

    public void ParseConfigXml(string text)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text);
        XmlElement root = doc.DocumentElement;
        // A missing element reads as an empty string, but target must name a PlatformTarget member
        // or Enum.Parse throws.
        Config.Version = Read(root, "version");
        Config.Target = (PlatformTarget)Enum.Parse(typeof(PlatformTarget), Read(root, "target"));
        Config.AppID = Read(root, "appid");
        Config.Channel = Read(root, "channel");
        Config.Platform = Read(root, "platform");
        Config.Host = Read(root, "host");
        Config.ChannelURL = Read(root, "channelurl");
        Config.BackupChannelURL = Read(root, "backupurl");
    }

    private static string Read(XmlElement root, string name)
    {
        XmlNode node = root.SelectSingleNode(name);
        // The text is trimmed so whitespace around an element's value doesn't end up in hosts or
        // URLs.
        return node == null ? string.Empty : node.InnerText.Trim();
    }

    // Reads <channels><channel name host port flag [default="1"]/>...</channels>, keeps the stored server
    // (refreshed from the list) or takes the default one, and selects it.
    public void ParseChannelXml(string text)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text);
        ChannelCollection = new ListCollection();
        ChannelValue chosen = null;
        ChannelValue first = null;
        foreach (XmlElement node in doc.DocumentElement.SelectNodes("channel"))
        {
            ChannelValue val = new ChannelValue();
            val.name = node.GetAttribute("name");
            val.host = node.GetAttribute("host");
            // port is required and must be an integer, or int.Parse throws. A missing flag becomes
            // 0.
            val.port = int.Parse(node.GetAttribute("port"));
            val.flag = node.HasAttribute("flag") ? int.Parse(node.GetAttribute("flag")) : 0;
            ChannelCollection.Add(val);
            // first ends up as the last node marked default="1", or the first node if none is
            // marked. For example, nodes A, B (default) and C (default) give C.
            if (first == null || node.GetAttribute("default") == "1")
            {
                first = val;
            }
            // The stored server is matched by name, so its host and port are refreshed from the
            // list. An empty stored name never matches.
            if (val.name == ChannelValue.name && ChannelValue.name != string.Empty)
            {
                chosen = val;
            }
        }
        if (chosen == null)
        {
            // A stored server that isn't in the list is kept as long as it has a host. Otherwise
            // the default is taken. An empty list with no stored host leaves nothing chosen.
            chosen = ChannelValue.host != string.Empty ? ChannelValue : first;
        }
        if (chosen != null)
        {
            SetChannel(chosen, true);
        }
        // LoadComplete is sent even when no server could be chosen.
        NotifyAnObserver("LoadComplete", ChannelCollection);
    }

    public void SetChannel(ChannelValue value, bool notify)
    {
        ChannelValue = value;
        if (ChannelCollection != null)
        {
            foreach (ChannelValue val in ChannelCollection)
            {
                // Selection is by name, so entries that share a name all show as selected.
                val.isSelected = val.name == value.name;
            }
        }
        if (notify)
        {
            NotifyAnObserver("SetChannel", value);
        }
    }

    public void SetAccount(AccountValue account)
    {
        mAccount = account;
    }

    public void DoLogin(AccountValue account)
    {
        mAccount = account;
        // A direct login only signs in. Entering the game needs a separate DoEnter call.
        mEnterAfterLogin = false;
        Send(CMD_LOGIN, mAccount.username, mAccount.password);
    }

    public void DoRegister(string username, string password)
    {
        Send(CMD_REGISTER, username, password);
    }

    public void DoTestRegister(string username, string password)
    {
        DoRegister(username, password);
    }

    // Signs in through the platform SDK; a sign-in that names its own account ("login,user,pwd", from
    // the account window) only logs in, any other also enters the game.
    public void DoPlatformLogin(string type)
    {
        // For example, "login,u,p" gives false and only logs in, while a type such as "guest"
        // gives true and also enters.
        mEnterAfterLogin = !type.StartsWith("login,");
        PlatformManager.GetInstance().Login(type, mAccount);
    }

    public void DoEnter()
    {
        ASObject request = Request(mAccount.username, mAccount.password);
        // The enter request reuses the stored credentials and adds the chosen server's name as the
        // channel.
        request["channel"] = ChannelValue.name;
        // Connect runs before the push, so the request goes to the chosen server.
        Connect();
        SocketManager.GetInstance().PushMessage(MODULE, CMD_ENTER, request);
    }

    public void DoCreate(string name)
    {
        ASObject request = new ASObject();
        // Create sends only the name and doesn't call Connect, so it relies on the connection the
        // enter step opened.
        request["name"] = name;
        SocketManager.GetInstance().PushMessage(MODULE, CMD_CREATE, request);
    }

    // Events of the platform SDK (see PlatformManager): "login" "user,pwd", "loginFailed" msg,
    // "register" "user,pwd", "registerFailed" msg, "logout".
    public void OnPlatformEvent(string type, object data)
    {
        string text = data == null ? string.Empty : data.ToString();
        // A null or empty payload splits into one empty part, so parts[0] always exists. Only the
        // password can be missing, and it then becomes empty.
        string[] parts = text.Split(',');
        switch (type)
        {
            case "login":
                mAccount = new AccountValue();
                mAccount.username = parts[0];
                mAccount.password = parts.Length > 1 ? parts[1] : string.Empty;
                Send(CMD_LOGIN, mAccount.username, mAccount.password);
                break;
            case "loginFailed":
                NotifyAnObserver("LoginFailed", text);
                break;
            case "register":
                // The message is built from the username only.
                NotifyAnObserver("RegisterSucceed", "Registered " + parts[0]);
                break;
            case "registerFailed":
                NotifyAnObserver("RegisterFailed", text);
                break;
            case "logout":
                mAccount = new AccountValue();
                // The stored credentials are dropped before returning to the login screen.
                GameManager.GetInstance().RetrunLogin();
                break;
        }
    }

    private static ASObject Request(string username, string password)
    {
        ASObject request = new ASObject();
        request["username"] = username;
        request["password"] = password;
        return request;
    }

    private void Send(int cmd, string username, string password)
    {
        Connect();
        SocketManager.GetInstance().PushMessage(MODULE, cmd, Request(username, password));
    }

    // Connects to the chosen server, or moves to it when another one was chosen since.
    private void Connect()
    {
        SocketManager socket = SocketManager.GetInstance();
        // Reconnects only when the socket is down or the chosen host or port differs from the last
        // connection. For example, the same host with a new port closes the socket and opens it
        // again.
        if (socket.IsConnected && mHost == ChannelValue.host && mPort == ChannelValue.port)
        {
            return;
        }
        // The old connection is closed before the new one is opened.
        socket.Close();
        mHost = ChannelValue.host;
        mPort = ChannelValue.port;
        socket.Connect(mHost, mPort);
    }

    private void LoginCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        // A failure returns here without clearing mEnterAfterLogin, so a later successful login
        // from the same platform sign-in still enters the game.
        if (result.result != 1)
        {
            NotifyAnObserver("LoginFailed", result.msg);
            return;
        }
        NotifyAnObserver("LoginSucceed", mAccount);
        if (mEnterAfterLogin)
        {
            // The flag is cleared before DoEnter, so the chained enter happens once per login.
            mEnterAfterLogin = false;
            DoEnter();
        }
    }

    private void RegisterCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        // Success and failure both pass on the server's msg.
        NotifyAnObserver(result.result == 1 ? "RegisterSucceed" : "RegisterFailed", result.msg);
    }

    private void EnterCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (result.result != 1)
        {
            NotifyAnObserver("EnterFailed", result.msg);
            return;
        }
        // Each setting changes only if the reply carries it; otherwise the earlier Config value
        // stays.
        if (response.ContainsKey("xmlpath"))
        {
            Config.XmlPath = (string)response["xmlpath"];
        }
        if (response.ContainsKey("xmlversion"))
        {
            Config.XmlVersion = (int)response["xmlversion"];
        }
        if (response.ContainsKey("scriptversion"))
        {
            Config.ScriptVersion = (int)response["scriptversion"];
        }
        // A reply without is_new is treated as an existing character.
        if (response.ContainsKey("is_new") && (int)response["is_new"] == 1)
        {
            NotifyAnObserver("CreateCharacter", response);
        }
        else
        {
            NotifyAnObserver("EnterSucceed", response);
        }
    }

    private void CreateCallback(ASObject response, ASObject request)
    {
        ActionResult result = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if (result.result != 1)
        {
            NotifyAnObserver("CreateFailed", result.msg);
            return;
        }
        // A successful create reports EnterSucceed like a normal enter, with the create reply as
        // data. Unlike EnterCallback, it doesn't update the Config path or versions.
        NotifyAnObserver("EnterSucceed", response);
    }
}
