// Holds the sign-in and billing SDK (IPlatform) and hands its events to LoginModel, a payment's
// ("pay...") to the handler given to Pay.
public class PlatformManager
{
    private static PlatformManager mInstance;
    private IPlatform mPlatform;
    /// <summary>
    /// Only one pay handler is kept, so a second Pay replaces the first before its events arrive.
    /// </summary>
    private TypeEventHandler mPayHandler;

    public static PlatformManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new PlatformManager();
        }
        return mInstance;
    }

    private PlatformManager()
    {
        mPlatform = new PlatformSDK();
        // The handler is set before U3DSDKInit is called, so no SDK event is raised without a
        // receiver.
        mPlatform.Handler = OnPlatformEvent;
        mPlatform.U3DSDKInit();
    }

    // Signs in with the given account unless the type names one itself ("kind,user,pwd").
    public void Login(string type, AccountValue account)
    {
        // With type "" and account "a"/"b" this sends "login,a,b". A type that already holds a
        // comma, or a null or empty-named account, is sent unchanged.
        if (type.IndexOf(',') < 0 && account != null && account.username != string.Empty)
        {
            type = (type == string.Empty ? "login" : type) + "," + account.username + "," + account.password;
        }
        mPlatform.U3DSDKLogin(type);
    }

    public void ExtraFunction(string arg)
    {
        mPlatform.U3DSDKExtraFuntion(arg);
    }

    public void AppUpdate(int updateType, string versionId, string updateUrl, int isUpdate, string downloadUrl)
    {
        mPlatform.U3DAppUpdate(updateType, versionId, updateUrl, isUpdate, downloadUrl);
    }

    public void Pay(double price, int serverCode, int roleId, TypeEventHandler handler)
    {
        mPayHandler = handler;
        mPlatform.U3DSDKPay(price, serverCode, roleId);
    }

    public void Center()
    {
        mPlatform.U3DSDKCenter();
    }

    public void Logout()
    {
        mPlatform.U3DSDKLogout();
    }

    private void OnPlatformEvent(string type, object data)
    {
        // Every event whose type starts with "pay" goes to the last handler given to Pay, and all
        // others go to LoginModel.
        if (type.StartsWith("pay"))
        {
            mPayHandler(type, data);
            return;
        }
        ModelManager.GetModel<LoginModel>().OnPlatformEvent(type, data);
    }
}
