// Stand-in for the sign-in and billing SDK (a Unity plug-in behind IPlatform): signs in with the account it is given; pay always answers unpaid.
public class PlatformSDK : IPlatform
{
    private TypeEventHandler mHandler;
    private string mUsername = string.Empty;
    private string mPassword = string.Empty;

    public TypeEventHandler Handler
    {
        set { mHandler = value; }
    }

    public void U3DSDKInit()
    {
    }

    // loginType "kind[,user,pwd]": takes the account when given, then signs in with the one it holds.
    public void U3DSDKLogin(string loginType = "")
    {
        string[] args = loginType.Split(',');
        if (args.Length >= 3)
        {
            mUsername = args[1];
            mPassword = args[2];
        }
        if (mUsername == string.Empty)
        {
            Report("loginFailed", "No account to sign in with.");
            return;
        }
        Report("login", mUsername + "," + mPassword);
    }

    public void U3DSDKPay(double paramPrice, int paramServerCode, int roleId, string parameter = "")
    {
        Report("payFailed", "unpaid");
    }

    public void U3DSDKCenter()
    {
    }

    public void U3DSDKLogout()
    {
        mUsername = string.Empty;
        mPassword = string.Empty;
        Report("logout", string.Empty);
    }

    // "register,user,pwd", "quickRegister", "otherLogin,N", "login,user,pwd", "bindUser,user,pwd", "changePassword,old,new".
    public void U3DSDKExtraFuntion(string arg = "")
    {
        string[] args = arg.Split(',');
        switch (args[0])
        {
            case "register":
            case "bindUser":
                if (args.Length < 3 || args[1] == string.Empty || args[2] == string.Empty)
                {
                    Report(args[0] + "Failed", "Account or password cannot be empty.");
                    return;
                }
                mUsername = args[1];
                mPassword = args[2];
                Report(args[0], mUsername + "," + mPassword);
                break;
            case "changePassword":
                if (args.Length < 3 || args[1] != mPassword)
                {
                    Report("changePasswordFailed", "Wrong password.");
                    return;
                }
                mPassword = args[2];
                Report("changePassword", mUsername + "," + mPassword);
                break;
            case "quickRegister":
                mUsername = "guest" + System.Environment.TickCount % 1000000;
                mPassword = System.Guid.NewGuid().ToString("N").Substring(0, 8);
                U3DSDKLogin();
                break;
            case "login":
            case "otherLogin":
                U3DSDKLogin(arg);
                break;
        }
    }

    public void U3DTracking(int type = 0)
    {
    }

    public void U3DAppUpdate(int updateType = 0, string versionId = "", string updateUrl = "", int isUpdate = 0, string downloadUrl = "")
    {
    }

    private void Report(string type, object data)
    {
        if (mHandler != null)
        {
            mHandler(type, data);
        }
    }
}
