/*
 * Drives the login screen. Start gets the LoginModel and adapts widgets to Config.Target. It then
 * subscribes to model events and restores the saved account, recent channels and config versions
 * from PlayerPrefs. Finally it loads the local Config.xml and chains the remote channel-list
 * download, which alternates a primary and a backup URL under a growing timeout and can be retried
 * from an alert. Button handlers call DoEnter or DoPlatformLogin with a method string chosen per
 * target. Model events update labels, show alerts, or, on EnterSucceed, save the channel history
 * and switch to the Load module.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginController : Controller 
{
    private GameObject mAccountWindow;
    private GameObject mChannelWindow;
    private UILabel mAccountLabel;
    private UILabel mChannelLabel;
    private UISprite mChannelFlag;
    private UILabel mVersionLabel;
    private UIButton mEnterButton;
    /// 游客快速登录按钮
    private UIButton mFastEnterButton;
    /// <summary>
    /// Counts channel-list attempts; odd counts use the primary URL and even counts the backup, and
    /// the count also scales the timeout.
    /// </summary>
    private int mRecount = 0;
    /// <summary>
    /// The request currently awaited by LoadChannel; LoadTimeout nulls it, which tells the waiting
    /// coroutine to stop.
    /// </summary>
    private WWW mLoader;
    private LoginModel mModel;
    
    protected override void Start()
    {
        mModel = ModelManager.GetModel<LoginModel>();
        AudioManager.GetInstance().PlayMusic("login_bg", true);
        InitView();
        InitEvent();
        // Must run after InitEvent, because for Bralalix targets it overrides the enter button
        // visibility set there.
        SetDefault();
        StartCoroutine(LoadChannelID());
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("LoginSucceed", OnLoginSucceed);
            mModel.RemoveObserver("LoginFailed", OnLoginFailed);
            mModel.RemoveObserver("EnterSucceed", OnEnterSucceed);
            mModel.RemoveObserver("EnterFailed", OnEnterFailed);
            mModel.RemoveObserver("CreateCharacter", OnCreateCharacter);
        }
        base.OnDestroy();
    }

    private void InitView()
    {
        mAccountLabel = UnityHelper.GetLabel(transform, "Bottom/AccountButton/Label");
        mChannelLabel = UnityHelper.GetLabel(transform, "Bottom/ChannelButton/Label");
        mChannelFlag = UnityHelper.GetSprite(transform, "Bottom/ChannelButton/Sprite");
        mVersionLabel = UnityHelper.GetLabel(transform, "Bottom/Version");

        // AppStore gets "logo3", Bralalix "logo2", every other target "logo".
        string logoName = "logo";
        if (Config.Target == PlatformTarget.AppStore)
        {
            logoName = "logo3";
        }
        else if (Config.Target == PlatformTarget.Bralalix)
        {
            logoName = "logo2";
        }
        else
        {
            logoName = "logo";
        }
        UISprite logo = UnityHelper.GetSprite(transform, "Logo");
        logo.spriteName = logoName;
        logo.MakePixelPerfect();
    }

    private void InitEvent()
    {
        mModel.AddObserver("LoginSucceed", OnLoginSucceed);
        mModel.AddObserver("LoginFailed", OnLoginFailed);
        mModel.AddObserver("EnterSucceed", OnEnterSucceed);
        mModel.AddObserver("EnterFailed", OnEnterFailed);
        mModel.AddObserver("CreateCharacter", OnCreateCharacter);
        mModel.AddObserver("SetChannel", OnSetChannel);

        UIButton accountButton = UnityHelper.Get<UIButton>(transform, "Bottom/AccountButton");
        UIButton channelButton = UnityHelper.Get<UIButton>(transform, "Bottom/ChannelButton");
        mEnterButton = UnityHelper.Get<UIButton>(transform, "Bottom/EnterButton");
        UIButton qqButton = UnityHelper.Get<UIButton>(transform, "Bottom/QQButton");
        UIButton wxButton = UnityHelper.Get<UIButton>(transform, "Bottom/WXButton");
        mFastEnterButton = UnityHelper.GetButton(transform, "Bottom/FastEnterButton");
        UIButton facebookButton  = UnityHelper.GetButton(transform, "Bottom/FacebookButton");
        // Facebook and the "other login" label show only for BralalixMD; the Google button is
        // always hidden though its click handler is still attached below.
        facebookButton.gameObject.SetActive(Config.Target == PlatformTarget.BralalixMD);
        UIButton googleButton    = UnityHelper.GetButton(transform, "Bottom/GoogleButton");
        googleButton.gameObject.SetActive(false);
        UILabel otherLogin       = UnityHelper.GetLabel(transform, "Bottom/OtherLogin");
        otherLogin.gameObject.SetActive(Config.Target == PlatformTarget.BralalixMD);

        if (Config.Target == PlatformTarget.BralalixMD)
        {
            // Facebook takes the hidden Google button's position, and the label sits 40 units left
            // of it.
            facebookButton.transform.localPosition =
            new Vector3(googleButton.transform.localPosition.x, googleButton.transform.localPosition.y,
                googleButton.transform.localPosition.z);
            otherLogin.transform.localPosition = new Vector3(facebookButton.transform.localPosition.x - 40, otherLogin.transform.localPosition.y,
                otherLogin.transform.localPosition.z);
        }


        EventDelegate.Add(accountButton.onClick, OnShowAccount);
        EventDelegate.Add(channelButton.onClick, OnShowChannel);
        EventDelegate.Add(mEnterButton.onClick, OnEnterGame);
        EventDelegate.Add(qqButton.onClick, OnQQEnter);
        EventDelegate.Add(wxButton.onClick, OnWXEnter);
        EventDelegate.Add(mFastEnterButton.onClick, OnFastEnterButton);
        EventDelegate.Add(facebookButton.onClick,OnClickFacebook);
        EventDelegate.Add(googleButton.onClick,OnClickGoogle);

        // The account button appears for the same five targets that OnEnterGame checks for the
        // "Click to login" placeholder.
        bool visible = Config.Target == PlatformTarget.IOS
            || Config.Target == PlatformTarget.AppStore
            || Config.Target == PlatformTarget.BralalixIos
            || Config.Target == PlatformTarget.Bralalix
            || Config.Target == PlatformTarget.BralalixMD;
        accountButton.gameObject.SetActive(visible);

        // Tencent swaps the enter button for QQ and WeChat buttons; every other target shows only
        // the enter button.
        visible = Config.Target != PlatformTarget.Tencent;
        mEnterButton.gameObject.SetActive(visible);
        qqButton.gameObject.SetActive(!visible);
        wxButton.gameObject.SetActive(!visible);
    }

    private void SetDefault()
    {
        // PlayerPrefs returns an empty string or 0 for missing keys, so on a first run both
        // channel names are empty and ChannelController keeps both recent slots hidden.
        AccountValue account = new AccountValue();
        account.username = PlayerPrefs.GetString("username");
        account.password = PlayerPrefs.GetString("password");
        ChannelValue lastChannel = new ChannelValue();
        // Names are stored URL-escaped by OnEnterSucceed, so they are unescaped here.
        lastChannel.name = WWW.UnEscapeURL(PlayerPrefs.GetString("channelName"));
        lastChannel.host = PlayerPrefs.GetString("channelHost");
        lastChannel.port = PlayerPrefs.GetInt("channelPort");
        lastChannel.flag = PlayerPrefs.GetInt("channelFlag");
        // Only the most recent channel starts selected.
        lastChannel.isSelected = true;
        ChannelValue lastChannel2 = new ChannelValue();
        lastChannel2.name = WWW.UnEscapeURL(PlayerPrefs.GetString("channelName2"));
        lastChannel2.host = PlayerPrefs.GetString("channelHost2");
        lastChannel2.port = PlayerPrefs.GetInt("channelPort2");
        lastChannel2.flag = PlayerPrefs.GetInt("channelFlag2");
        Config.XmlPath = PlayerPrefs.GetString("xmlpath");
        Config.XmlVersion = PlayerPrefs.GetInt("xmlversion");
        Config.ScriptVersion = PlayerPrefs.GetInt("scriptversion");

        mModel.LastChannel1 = lastChannel;
        mModel.LastChannel2 = lastChannel2;
        mModel.SetAccount(account);
        mModel.SetChannel(lastChannel, false);
        if (Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.BralalixMD)
        {
            // Guests and accounts with no saved username both end up labelled "Visitors". Example:
            // on a fresh install the username key is absent, the label becomes "Visitors",
            // "Visitors" is saved as the username, and only the fast-enter button is shown.
            if (PlayerPrefs.GetInt("isGuest") == 1)
            {
                mAccountLabel.text = "Visitors";
            }
            else
            {
                mAccountLabel.text = PlayerPrefs.GetString("username", "Visitors");
            }

            if (mAccountLabel.text == "Visitors")
            {
                PlayerPrefs.SetString("username","Visitors");
                mFastEnterButton.gameObject.SetActive(true);
                mEnterButton.gameObject.SetActive(false);
            }
            else
            {
                mFastEnterButton.gameObject.SetActive(false);
                mEnterButton.gameObject.SetActive(true);
            }
        }
        else
        {
        // This placeholder text is what OnEnterGame compares against to open the account window
        // instead of logging in.
        mAccountLabel.text = PlayerPrefs.GetString("username", "Click to login");
        }
    }

    private IEnumerator LoadChannelID()
    {
        ConnectAlert.Show(false);
        string streamingPath = Application.streamingAssetsPath;
        if (streamingPath.IndexOf("file://") == -1)
        {
            streamingPath = "file://" + streamingPath;
        }
        string path = streamingPath + "/Channel/Config.xml";
        WWW loader = new WWW(path);
        yield return loader;
        mModel.ParseConfigXml(loader.text);
        loader.Dispose();
        mVersionLabel.text = Config.Version;
        StartCoroutine(LoadChannel());
    }
    
	private IEnumerator LoadChannel () 
    {
        mRecount++;
        string path = string.Empty;
        if (mRecount % 2 != 0)
        {
            path = AssetURI.GetChannelXmlPath("Channel");
        }
        else
        {
            path = AssetURI.GetBackupChannelPath("Channel");
        }
        // A random query value varies the URL between attempts.
        path = path + "?rnd=" + NGUITools.RandomRange(0,9999);
        Logger.Log("Load Channel XML:" + path);
        // Timeout grows then caps: attempt 1 waits 5 seconds, attempt 2 and later wait 10.
        float delayTime = Mathf.Min(mRecount , 2) * 5;
        UIDelayCall delayCall = UIDelayCall.Begin(gameObject, delayTime, LoadTimeout);
        mLoader = new WWW(path);
        // Kept locally so that after the yield it can be compared with mLoader.
        WWW loader = mLoader;
        yield return loader;
        // A timeout or a newer request has taken over, so this one is abandoned.
        if (mLoader != loader)
        {
            yield break;
        }
        if (mLoader.error == null)
        {
            mModel.ParseChannelXml(mLoader.text);
        }
        else
        {
            Logger.Log("Error:" + mLoader.error);
            // With no saved host (for example on a first run) there is nothing to fall back to.
            // Otherwise the saved channel is re-applied through SetChannel. No automatic retry
            // follows an error.
            if (mModel.ChannelValue.host == string.Empty)
            {
                Alert.Show("Failed to load server list!\nPlease check your network connection.。", string.Empty, AlertType.OK);
            }
            else
            {
                mModel.SetChannel(mModel.ChannelValue, true);
            }
        }
        // Removing the delayed call keeps LoadTimeout from firing after a finished request.
        Destroy(delayCall);
        mLoader.Dispose();
        ConnectAlert.Hide();
	}

    private void LoadTimeout()
    {
        // Acts only while a request is pending. Disposing and nulling mLoader makes the waiting
        // LoadChannel exit at its mLoader != loader check, and the alert's Reload button calls
        // ReloadChannel.
        if (mLoader != null)
        {
            ConnectAlert.Hide();
            mLoader.Dispose();
            mLoader = null;
            Alert alert = Alert.Show("Loading server list timed out.!", string.Empty, AlertType.OK, null, ReloadChannel);
            alert.LabelYes = "Reload";
        }
    }

    /// <summary>
    /// The detail argument is ignored. The next LoadChannel increments mRecount, so a reload
    /// switches between primary and backup URLs.
    /// </summary>
    private void ReloadChannel(uint detail)
    {
        ConnectAlert.Show(false);
        StartCoroutine(LoadChannel());
    }

    private void QuitApplication(uint detail)
    {
        Application.Quit();
    }

    private void ShowProtocol()
    {
        // Accepting the protocol raises ContinueGame once, which runs OnContinueGame.
        GameObject prefab = Load("ProtocolWindow");
        GameObject protocolWindow = Instantiate(prefab) as GameObject;
        PopupManager.AddPopup(protocolWindow, true, true, transform);
        mModel.AddOnceObserver("ContinueGame", OnContinueGame);
    }

    private void OnShowAccount()
    {
        // The window is created once and then reused by showing it again, shared with
        // OnFastEnterButton.
        if (mAccountWindow == null)
        {
            GameObject prefab = Load("AccountWindow");
            mAccountWindow = Instantiate(prefab) as GameObject;
            PopupManager.AddPopup(mAccountWindow, true, true, transform);
        }
        mAccountWindow.SetActive(true);
    } 
    
    private void OnShowChannel()
    {
        if (mChannelWindow == null)
        {
            GameObject prefab = Load("ChannelWindow");
            mChannelWindow = Instantiate(prefab) as GameObject;
            PopupManager.AddPopup(mChannelWindow, true, true, transform);
        }
        mChannelWindow.SetActive(true);
    }

    private void OnEnterGame()
    {
        if (Config.Target == PlatformTarget.IOS 
            || Config.Target == PlatformTarget.AppStore
            || Config.Target == PlatformTarget.BralalixIos
            || Config.Target == PlatformTarget.Bralalix
            || Config.Target == PlatformTarget.BralalixMD
         )
        {
            // An unset account on these targets opens the account window instead of logging in.
            if (mAccountLabel.text == "Click to login")
            {
                OnShowAccount();
                return;
            }
        }
        
        if (Config.Target == PlatformTarget.IOS)
        {
            mModel.DoEnter();
        }
        else if (Config.Target == PlatformTarget.AppStore)
        {
            // A per-account PlayerPrefs flag keyed by the label text; 0 (never set) means the
            // protocol must be shown first, and OnContinueGame sets it to 1.
            int tag = PlayerPrefs.GetInt(mAccountLabel.text);
            if (tag == 0)
            {
                ShowProtocol();
            }
            else
            {
                mModel.DoPlatformLogin(string.Empty);
            }
        }
        else if (Config.Target == PlatformTarget.BralalixIos 
            || Config.Target == PlatformTarget.Bralalix
            || Config.Target == PlatformTarget.BralalixMD)
        {
            if (Config.Target == PlatformTarget.BralalixIos)
            {
                int tag = PlayerPrefs.GetInt(mAccountLabel.text);
                if (tag == 0)
                {
                    ShowProtocol();
                }
                else
                {
                    mModel.DoPlatformLogin("login");
                }
            }
            else
            {
                mModel.DoPlatformLogin("login");
            }
        }
        else
        {
            mModel.DoPlatformLogin(string.Empty);
        }
    }

    /// <summary>
    /// 游客快速登录
    /// </summary>
    private void OnFastEnterButton()
    {
        // The guest button opens the same lazily created account window as the account button.
        if (mAccountWindow == null)
        {
            GameObject prefab = Load("AccountWindow");
            mAccountWindow = Instantiate(prefab) as GameObject;
            PopupManager.AddPopup(mAccountWindow, true, true, transform);
        }
        mAccountWindow.SetActive(true);
    }

    private void OnContinueGame(object data)
    {
        string userName = mAccountLabel.text;
        // Records protocol acceptance for this account so OnEnterGame skips the protocol next
        // time.
        PlayerPrefs.SetInt(userName, 1);
        mModel.DoPlatformLogin(string.Empty);
    }

    private void OnQQEnter()
    {
        mModel.DoPlatformLogin("android_qq");
    }

    private void OnWXEnter()
    {
        mModel.DoPlatformLogin("android_weixin");
    }

    private void OnClickFacebook()
    {
        if (Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixMD)
        {
            mModel.DoPlatformLogin("facebook");
        }
    }

    private void OnClickGoogle()
    {
        if (Config.Target == PlatformTarget.Bralalix || Config.Target == PlatformTarget.BralalixMD)
        {
            mModel.DoPlatformLogin("google");
        }
    }

    private void OnLoginSucceed(object data)
    {
        AccountValue val = data as AccountValue;
        mAccountLabel.text = val.username;
    }

    private void OnLoginFailed(object data)
    {
        Alert.Show(data.ToString(), string.Empty, AlertType.OK);
    }

    private void OnEnterSucceed(object data)
    {
        ChannelValue channel1 = mModel.ChannelValue;
        ChannelValue channel2 = mModel.LastChannel1;
        // Shifts the history: the previous first channel moves to slot 2 only if it exists and
        // differs from the one entered. Example: last "S1", entering "S2" saves S1 as channel 2
        // and S2 as channel 1; entering S1 again leaves slot 2 unchanged.
        if (channel2.name != string.Empty && channel2.name != channel1.name)
        {
            PlayerPrefs.SetString("channelName2", WWW.EscapeURL(channel2.name));
            PlayerPrefs.SetString("channelHost2", channel2.host);
            PlayerPrefs.SetInt("channelPort2", channel2.port);
            PlayerPrefs.SetInt("channelFlag2", channel2.flag);
        }
        PlayerPrefs.SetString("channelName", WWW.EscapeURL(channel1.name));
        PlayerPrefs.SetString("channelHost", channel1.host);
        PlayerPrefs.SetInt("channelPort", channel1.port);
        PlayerPrefs.SetInt("channelFlag", channel1.flag);
        PlayerPrefs.SetString("xmlpath", Config.XmlPath);
        PlayerPrefs.SetInt("xmlversion", Config.XmlVersion);
        PlayerPrefs.SetInt("scriptversion", Config.ScriptVersion);
        // Flushes to disk before the scene module changes.
        PlayerPrefs.Save();
        ModuleManager.Show("Load");
    }

    private void OnEnterFailed(object data)
    {
        Alert.Show(data.ToString(), string.Empty, AlertType.OK);
    }

    private void OnCreateCharacter(object data)
    {
        ModuleManager.Show("Create", transform, false);
    }

    private void OnSetChannel(object data)
    {
        ChannelValue val = data as ChannelValue;
        mChannelLabel.text = val.name;
        // The sprite name comes from the numeric flag, e.g. flag 3 gives "flag_3". The sprite is
        // resized to it and enabled.
        mChannelFlag.spriteName = "flag_" + val.flag;
        mChannelFlag.MakePixelPerfect();
        mChannelFlag.enabled = true;
        ModuleManager.Show("PreAnnouncement", null, false);
    }
}
