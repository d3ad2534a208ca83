/*
 * Drives the account window: it fills the login form from saved PlayerPrefs values, checks what
 * the user types, and sends login or register requests either straight to LoginModel or through
 * the platform layer, chosen by Config.Target. The model reports back through the LoginSucceed,
 * RegisterSucceed and RegisterFailed observers that Start registers and OnDestroy removes. Whether
 * the saved username is "Visitors" decides if the quick-entry panel or the normal login/register
 * panel is shown, both at start and each time the window closes.
 */
using UnityEngine;

public class AccountController : MonoBehaviour
{
    private GameObject mFastGame;
    private GameObject mNormalGame;
    private GameObject mLogin;
    private GameObject mRegister;

    private UIInput mLoginUsername;
    private UIInput mLoginPassword;
    private UIInput mRegisterUsername;
    private UIInput mRegisterPassword1;
    private UIInput mRegisterPassword2;

    private LoginModel mModel;

    /// <summary>
    /// Subscribes to the model before it looks up any child objects, then restores saved
    /// credentials and wires every button.
    /// </summary>
    private void Start()
	{
        mModel = ModelManager.GetModel<LoginModel>();
        mModel.AddObserver("LoginSucceed", OnLoginSucceed);
        mModel.AddObserver("RegisterSucceed", OnRegisterSucceed);
        mModel.AddObserver("RegisterFailed", OnRegisterFailed);

        mFastGame = UnityHelper.GetObject(transform, "FastGame");
        mNormalGame = UnityHelper.GetObject(transform, "NormalGame");
        mLogin = UnityHelper.GetObject(mNormalGame, "Login");
        mRegister = UnityHelper.GetObject(mNormalGame, "Register");

        mLoginUsername = UnityHelper.Get<UIInput>(mLogin, "Form/Username/Input");
        mLoginPassword = UnityHelper.Get<UIInput>(mLogin, "Form/Password/Input");
        mRegisterUsername = UnityHelper.Get<UIInput>(mRegister, "Form/Username/Input");
        mRegisterPassword1 = UnityHelper.Get<UIInput>(mRegister, "Form/Password1/Input");
        mRegisterPassword2 = UnityHelper.Get<UIInput>(mRegister, "Form/Password2/Input");
        // A saved username of "Visitors" leaves the login field blank, so that name is never shown
        // as a real account.
        if (PlayerPrefs.GetString("username") == "Visitors")
        {
            mLoginUsername.value = string.Empty;
        }
        else
        {
            mLoginUsername.value = PlayerPrefs.GetString("username");
        }



        mLoginPassword.value = PlayerPrefs.GetString("password");

        UIButton loginButton = UnityHelper.GetButton(mLogin, "Login");
        UIButton gotoRegisterButton = UnityHelper.GetButton(mLogin, "Register");
        UIButton registerButton = UnityHelper.GetButton(mRegister, "Register");
        UIButton backToLoginButton = UnityHelper.GetButton(mRegister, "Login");
        UIButton closeButton = UnityHelper.GetButton(transform, "Close");
        UIButton goRegisterButton = UnityHelper.GetButton(mFastGame, "Button/Register");
        UIButton fastEnterGameButton = UnityHelper.GetButton(mFastGame, "Button/FastGame");
        EventDelegate.Add(loginButton.onClick, OnLogin);
        EventDelegate.Add(gotoRegisterButton.onClick, OnRegister);
        EventDelegate.Add(registerButton.onClick, OnRegisterLogin);
        EventDelegate.Add(closeButton.onClick, OnClose);
        EventDelegate.Add(goRegisterButton.onClick, OnGoRegister);
        EventDelegate.Add(fastEnterGameButton.onClick, OnFastEnterGame);
        EventDelegate.Add(backToLoginButton.onClick, OnBackToLogin);

        // Same "Visitors" test as above: the quick-entry panel is shown only for that name, and
        // the login/register panel in every other case.
        if (PlayerPrefs.GetString("username") == "Visitors")
        {
            mFastGame.SetActive(true);
            mNormalGame.SetActive(false);
        }
        else
        {
            mFastGame.SetActive(false);
            mNormalGame.SetActive(true);
        }
	}

    private void OnDestroy()
    {
        // mModel is set only in Start, so it is still null if the object is destroyed before Start
        // runs.
        if (mModel != null)
        {
            mModel.RemoveObserver("LoginSucceed", OnLoginSucceed);
            mModel.RemoveObserver("RegisterSucceed", OnRegisterSucceed);
            mModel.RemoveObserver("RegisterFailed", OnRegisterFailed);
        }
    }

    /// <summary>
    /// Saves the confirmed credentials, so the next Start refills the form and OnClose, which runs
    /// next, picks the panel from the new username.
    /// </summary>
    private void OnLoginSucceed(object data)
    {
        AccountValue account = data as AccountValue;
        PlayerPrefs.SetString("username", account.username);
        PlayerPrefs.SetString("password", account.password);
        OnClose();
    }

    private void OnRegisterSucceed(object data)
    {
        LabelAlert.Show(data.ToString(), null);
        // The values are copied before the register fields are cleared; done the other way round,
        // OnLogin would read empty fields and stop at the empty check.
        mLoginUsername.value = mRegisterUsername.value;
        mLoginPassword.value = mRegisterPassword1.value;

        mRegisterUsername.value = string.Empty;
        mRegisterPassword1.value = string.Empty;
        mRegisterPassword2.value = string.Empty;

        OnClose();
        OnLogin();
    }

    private void OnRegisterFailed(object data)
    {
        Alert.Show(data.ToString(), string.Empty, 1, null, null);
    }

    private void OnLogin()
    {
        AccountValue account = new AccountValue();
        account.username = mLoginUsername.value;
        account.password = mLoginPassword.value;
        // Accounts with an empty name or an empty password are rejected here, before any request
        // is built.
        if (account.username.Length == 0 || account.password.Length == 0)
        {
            Alert.Show("Account or password cannot be empty.!!", string.Empty, 1, null, null);
            return;
        }

        // For AppStore the account is stored in the model before an empty platform login call. For
        // the three Bralalix targets the request text is "login,name,password", for example
        // "login,u1,p1". Any other target logs in through the model directly.
        if (Config.Target == PlatformTarget.AppStore)
        {
            mModel.SetAccount(account);
            mModel.DoPlatformLogin(string.Empty);
        }
        else if (Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixMD)
        {
            mModel.SetAccount(account);
            mModel.DoPlatformLogin("login," + account.username + "," + account.password);
        }
        else
        {
            mModel.DoLogin(account);
        }
    }

    private void OnRegister()
    {
        mLogin.SetActive(false);
        mRegister.SetActive(true);
    }

    private void OnRegisterLogin()
    {
        // Only the first password is checked for emptiness, because the second must equal it
        // anyway.
        if (mRegisterUsername.value.Length == 0 || mRegisterPassword1.value.Length == 0)
        {
            Alert.Show("Account or password cannot be empty.！", string.Empty, 1, null, null);
            return;
        }

        if(mRegisterPassword1.value != mRegisterPassword2.value)
        {
            Alert.Show("The 2 passwords do not match.！", string.Empty, 1, null, null);
            return;
        }

        if (Config.Target == PlatformTarget.AppStore)
        {
            mModel.DoRegister(mRegisterUsername.value, mRegisterPassword1.value);
        }
        else if (Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixMD)
        {
            // Gives the platform a comma-joined text in the same shape as the login text, for
            // example "register,u1,p1".
            string extrafunctionData = "register" + "," + mRegisterUsername.value + "," + mRegisterPassword1.value;

            // 调用平台注册接口
            PlatformManager.GetInstance().ExtraFunction(extrafunctionData);
        }
        else
        {
            mModel.DoTestRegister(mRegisterUsername.value, mRegisterPassword1.value);
        }
    }

    private void OnGoRegister()
    {
        mFastGame.SetActive(false);
        mNormalGame.SetActive(true);
        OnRegister();
    }

    private void OnFastEnterGame()
    {
        // The saved guest id defaults to "0", so a device with no guest id gets a quick
        // registration and one with a positive id logs in with the existing guest account.
        int guestUserId = int.Parse(PlayerPrefs.GetString("GuestUserid", "0"));
        if (guestUserId > 0)
        {
            // 进游客账号
            PlatformManager.GetInstance().ExtraFunction("otherLogin,1");
        }
        else
        {
            // 平台注册账号
            PlatformManager.GetInstance().ExtraFunction("quickRegister");
        }
        
    }

    private void OnClose()
    {
        // Hides the whole window, then resets it to the login sub-panel so it opens on login next
        // time.
        gameObject.SetActive(false);
        mLogin.SetActive(true);
        mRegister.SetActive(false);
        
        if (PlayerPrefs.GetString("username") == "Visitors")
        {
            mFastGame.SetActive(true);
            mNormalGame.SetActive(false);
        }
        else
        {
            mFastGame.SetActive(false);
            mNormalGame.SetActive(true);
        }
    }

    private void OnBackToLogin()
    {
        mLogin.SetActive(true);
        mRegister.SetActive(false);
    }
}
