/*
 * Shows one shared popup window that either binds an account or changes a password, depending on a
 * type string given to Show. Show loads and instantiates the window prefab once, stores the type
 * in a static field and registers the window as a popup. Start then wires the buttons and picks
 * the label texts from that type. On confirm, the inputs are checked and, on three platform
 * targets, packed into a comma-separated request for the platform layer. SaveAccount later writes
 * the entered values to PlayerPrefs and closes the window.
 */
using LitJson;
using UnityEngine;
using WP;

public class BindAccountController : UIAutoCommitBehaviour {

    GameObject mBind;

    UILabel mUserName;
    UILabel mPassword;
    UIInput mBindUsername;
    UIInput mBindPassword1;
    UIInput mBindPassword2;
    UILabel mTitle;
    UILabel mBindLabel;
    /// <summary>
    /// Static so that Show can set it before the new instance's Start runs; any value other than
    /// "bindAccount" gives the change-password layout.
    /// </summary>
    private static string mOpenType = null;
    LoginModel mModel;


	private static BindAccountController mInstance;

    protected override void Start()
    {
        mBind = UnityHelper.GetObject(transform, "Bind");
        mUserName = UnityHelper.GetLabel(mBind, "Form/Username/Label");
        mPassword = UnityHelper.GetLabel(mBind, "Form/Password1/Label");
        mBindUsername = UnityHelper.Get<UIInput>(mBind, "Form/Username/Input");
        mBindPassword1 = UnityHelper.Get<UIInput>(mBind, "Form/Password1/Input");
        mBindPassword2 = UnityHelper.Get<UIInput>(mBind, "Form/Password2/Input");
        mTitle = UnityHelper.GetLabel(mBind, "Title");
        mBindLabel = UnityHelper.GetLabel(mBind, "Bind/Label");
        UIButton bind = UnityHelper.GetButton(mBind, "Bind");
        UIButton close = UnityHelper.GetButton(transform, "Close");
        EventDelegate.Add(bind.onClick, OnBindAccount);
        EventDelegate.Add(close.onClick, OnClose);
        // Start runs after Instantiate has returned in Show, so the type stored there is already
        // in place when these texts are chosen.
        if (mOpenType == "bindAccount")
        {
            mUserName.text = "Account:";
            mPassword.text = "Password:";
            mBindUsername.defaultText = "Click to enter the account";
            mTitle.text = "Bind Account";
            mBindLabel.text = "Confirm";
        }
        else
        {
            mUserName.text = "Old Password:";
            mPassword.text = "New Password:";
            mBindUsername.defaultText = "Click to enter the old password";
            mTitle.text = "Change Password";
            mBindLabel.text = "Confirm";
        }
        base.Start();
    }
    void OnDestroy()
    {

    }

    void OnBindAccount()
    {
        // Only the first two inputs are checked for emptiness; the third only has to match the
        // second below.
        if (mBindUsername.value.Length == 0 || mBindPassword1.value.Length == 0)
        {
            if (mOpenType == "bindAccount")
            {
                Alert.Show("Account or password cannot be empty.！");
            }
            else
            {
                Alert.Show("New Password and Old Password can't empty.！");
            }
            return;
        }
        if (mBindPassword1.value != mBindPassword2.value)
        {
            Alert.Show("The 2 passwords do not match.！");
            return;
        }
        // On any other target the method returns without sending anything.
        if (Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixMD)
        {
            string data = string.Empty;
            if (mOpenType == "bindAccount")
            {
                // For example, account "abc" and password "xyz" give "bindUser,abc,xyz"; the
                // change-password branch sends the old password in the second field.
                data = "bindUser," + mBindUsername.value + "," + mBindPassword1.value;
            }
            else
            {
                data = "changePassword," + mBindUsername.value + "," + mBindPassword1.value;
            }
            PlatformManager.GetInstance().ExtraFunction(data);
            return;
        }
    }


	public static void Show(string type)
	{
		// The type takes effect only when the window is created here; a call while a window
		// already exists keeps the earlier type and just refreshes the window.
		if(mInstance == null){
            GameObject go1 = AssetManager.LoadAtModule("BindAccountWindow", "Setting");
			GameObject go = (GameObject)GameObject.Instantiate(go1);
			mInstance = go.GetComponent<BindAccountController>();
            mOpenType = type;
			mInstance.Open();

		}
		mInstance.InvalidNow();
	}

	public void Open()
	{
		PopupManager.AddPopup(gameObject, true); 
	}
	public static void Hide(){
		if(mInstance != null)
        {
            mInstance.OnClose();
		}
		
	}

	/// <summary>
	/// Uses the static instance directly, so a window must have been opened through Show first.
	/// </summary>
	public static void SaveAccount(string type = ""){
        mInstance.OnSave(type);
        mInstance.OnClose();
	}

    public void OnSave(string type = "")
	{
        // For "bind" both username and password are saved; any other type saves only the new
        // password from the first password field.
        if(type == "bind")
			{
	        	PlayerPrefs.SetString("username",mBindUsername.value);
	         	PlayerPrefs.SetString("password",mBindPassword1.value);
	    	}
	    	else
	    	{
	    		PlayerPrefs.SetString("password",mBindPassword1.value);
	    	}
        
	}

    void OnClose()
    {
        PopupManager.RemovePopup(gameObject, true);
	}

}
