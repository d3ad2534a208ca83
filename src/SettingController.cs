/*
 * Builds the settings menu. It sizes the background and the scroll clip region to the screen
 * height, shows or hides entries per build target and wires the toggles and buttons. The music and
 * sound toggles save to PlayerPrefs and forward the new value to AudioManager. The other entries
 * open modules, call platform functions or ask to log out. OnNotice and the logout path read
 * Config.Target just as InitView does, so the shown entries and their actions stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ASArray = System.Collections.Generic.List<object>;
using Object = UnityEngine.Object;

public class SettingController : Controller
{
    /// <summary>
    /// The first onChange from each toggle is let through without saving, so the value InitEvent
    /// loads from PlayerPrefs is not written straight back.
    /// </summary>
    private bool mFirstMusic = true;
    private bool mFirstSound = true;

    public SettingController()
    {
    }

    protected override void Start()
    {
        InitView();
        InitEvent();
    }

    private void InitView()
    {
        UISprite background = UnityHelper.GetSprite(transform, "Background");
        UIPanel panel = UnityHelper.Get<UIPanel>(transform, "ScrollView");
        UIWidget outline = UnityHelper.Get<UIWidget>(transform, "Outline");
        GameObject grid = UnityHelper.GetObject(panel, "Grid");

        // Heights follow Config.RealHeight. With 1136, the background becomes 780 and the outline
        // 750, and the clip is 750 high centred at -375, so its top stays at the panel origin.
        background.height = (int) Config.RealHeight - 356;
        outline.height = (int) Config.RealHeight - 386;
        Vector4 region = panel.baseClipRegion;
        region.w = Config.RealHeight - 386;
        region.y = -region.w / 2;
        panel.baseClipRegion = region;

        // bCenter is true only for the listed targets and bLogin for all but its list. bBinding is
        // true only for its five targets.
        bool bCenter = Config.Target == PlatformTarget.PP ||
                       Config.Target == PlatformTarget.ITools ||
                       Config.Target == PlatformTarget.XY ||
                       Config.Target == PlatformTarget.KY ||
                       Config.Target == PlatformTarget.I4 ||
                       Config.Target == PlatformTarget.Baidu91 ||
                       Config.Target == PlatformTarget.BelraVelDownjoy ||
                       Config.Target == PlatformTarget.DownjoyIos;

      bool bLogin = Config.Target != PlatformTarget.PP && Config.Target != PlatformTarget.Haima &&
                    Config.Target != PlatformTarget.BelraVelMi && Config.Target != PlatformTarget.BelraVelUC &&
                    Config.Target != PlatformTarget.BelraVelBaidu &&
                    Config.Target != PlatformTarget.BelraVelOppo &&
                    Config.Target != PlatformTarget.BelraVelLenovo &&
                    Config.Target != PlatformTarget.BelraVelPPS && Config.Target != PlatformTarget.BelraVelAnzhi &&
                    Config.Target != PlatformTarget.BelraVelHuawei &&
                    Config.Target != PlatformTarget.BralalixMD && Config.Target != PlatformTarget.Bralalix;

        bool bBinding = Config.Target == PlatformTarget.BelraVel || Config.Target == PlatformTarget.XY || 
                        Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.Bralalix ||
						Config.Target == PlatformTarget.BralalixMD;

        // Exchange is shown only when index 12 of the user's ext_icon equals 1.
        bool isNoobs = GlobalModel.GetUser().ext_icon[12] == 1;

        GameObject Exchange = UnityHelper.GetObject(grid, "Exchange");
        GameObject Center = UnityHelper.GetObject(grid, "Center");
        GameObject Binding = UnityHelper.GetObject(grid, "Binding");
        GameObject Report = UnityHelper.GetObject(grid, "Report");
        GameObject Login = UnityHelper.GetObject(grid, "Login");

		Exchange.SetActive(isNoobs);
        Center.SetActive(bCenter);
        Binding.SetActive(bBinding);
        Report.SetActive(Config.IsDebugVersion);
        Login.SetActive(bLogin);

        // Target-specific labels. For the three binding targets, text depends on the PlayerPrefs
        // key isGuest: 1 means bind, and any other value, including the default 0 when the key is
        // missing, means change password.
        if (Config.Target == PlatformTarget.BelraVel)
        {
            UILabel label = UnityHelper.GetLabel(grid, "Center/Label");
            label.text = "Bind Account";
        }
        else if (Config.Target == PlatformTarget.XY)
        {
            UILabel label = UnityHelper.GetLabel(grid, "Binding/Label");
            label.text = "Visitor turns players";
        }
		if (Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.Bralalix 
			|| Config.Target == PlatformTarget.BralalixMD) 
		{
			UILabel label = UnityHelper.GetLabel (grid, "Binding/Label");
			UILabel bDeg = UnityHelper.GetLabel (Binding, "Button/Label");
				if (PlayerPrefs.GetInt ("isGuest") == 1) 
				{
					label.text = "Bind Account";
					bDeg.text = "Bind";
				}
				else 
				{
					label.text = "Change Password";
					bDeg.text = "Change";
			}
		}
    }

    /// <summary>
    /// The grid is found again by path. Both toggles read PlayerPrefs with a default of 1, so on a
    /// first launch music and sound are on.
    /// </summary>
    private void InitEvent()
    {
        GameObject grid = UnityHelper.GetObject(transform, "ScrollView/Grid");
        UIToggle music = UnityHelper.Get<UIToggle>(grid, "Music/Toggle");
        UIToggle sound = UnityHelper.Get<UIToggle>(grid, "Sound/Toggle");

        UIButton notice = UnityHelper.GetButton(grid, "Notice/Button");
        UIButton exchange = UnityHelper.GetButton(grid, "Exchange/Button");
        UIButton login = UnityHelper.GetButton(grid, "Login/Button");
        UIButton welfare = UnityHelper.GetButton(grid, "Center/Button");
        UIButton report = UnityHelper.GetButton(grid, "Report/Button");
        UIButton binding = UnityHelper.GetButton(grid, "Binding/Button");

        music.value = PlayerPrefs.GetInt("Music", 1) == 1;
        sound.value = PlayerPrefs.GetInt("Sound", 1) == 1;

        EventDelegate.Add(music.onChange,new EventDelegate.Callback(OnChangeMusic));
        EventDelegate.Add(sound.onChange,new EventDelegate.Callback(OnChangeSound));

        EventDelegate.Add(notice.onClick, new EventDelegate.Callback(OnNotice));
        EventDelegate.Add(exchange.onClick, new EventDelegate.Callback(OnExchange));
        EventDelegate.Add(login.onClick, new EventDelegate.Callback(OnLogin));
        EventDelegate.Add(welfare.onClick, new EventDelegate.Callback(OnCenter));
        EventDelegate.Add(report.onClick, new EventDelegate.Callback(OnReport));
        EventDelegate.Add(binding.onClick, new EventDelegate.Callback(OnBinding));
    }

    private void OnChangeMusic()
    {
        if (mFirstMusic)
        {
            mFirstMusic = false;
            return;
        }
        bool bMusic = UIToggle.current.value;
        PlayerPrefs.SetInt("Music", bMusic ? 1 : 0);
        AudioManager.GetInstance().IsMusic = bMusic;
    }

    private void OnChangeSound()
    {
        if (mFirstSound)
        {
            mFirstSound = false;
            return;
        }
        bool bSound = UIToggle.current.value;
        PlayerPrefs.SetInt("Sound", bSound ? 1 : 0);
        AudioManager.GetInstance().IsSound = bSound;
    }

    /// <summary>
    /// Settings are hidden first, then the bulletin board module is shown.
    /// </summary>
    private void OnNotice()
    {
        OnClose();
        ModuleManager.Show("BulletinBoard");
    }

    private void OnExchange()
    {
        ModuleManager.Show("ActiveNum");
    }

    /// <summary>
    /// The dialog callback acts only when detail is 1. The listed targets log out through
    /// PlatformManager, and every other target returns to login through GameManager.RetrunLogin.
    /// </summary>
    private void OnLogin()
    {
        Alert.Show(
            "Are you sure you want to log off this account and return to the login page?？",
            "Hint", 3, null,
            detail =>
            {
                if (detail == 1)
                {
                    if (Config.Target == PlatformTarget.ITools ||
                        Config.Target == PlatformTarget.PP ||
                        Config.Target == PlatformTarget.BelraVel ||
                        Config.Target == PlatformTarget.Tencent ||
                        Config.Target == PlatformTarget.BelraVelQihoo360 ||
                        Config.Target == PlatformTarget.BelraVelPPS ||
                        Config.Target == PlatformTarget.BelraVelWanDouJia ||
                        Config.Target == PlatformTarget.BelraVelMuZhiWan ||
                        Config.Target == PlatformTarget.XY ||
                        Config.Target == PlatformTarget.KY ||
                        Config.Target == PlatformTarget.I4 ||
                        Config.Target == PlatformTarget.Baidu91 ||
                        Config.Target == PlatformTarget.DownjoyIos ||
                        Config.Target == PlatformTarget.OpenXLive)
                        PlatformManager.GetInstance().Logout();
                    else
                        GameManager.GetInstance().RetrunLogin();
                }
            });
    }

    private void OnCenter()
    {
        PlatformManager.GetInstance().Center();
    }

    private void OnReport()
    {
        ModuleManager.Show("Report");
    }

    /// <summary>
    /// For the same three targets as InitView, isGuest chooses between the bind and change-password
    /// dialogs, matching the label set there. Other targets pass "bind" to the platform's
    /// ExtraFunction.
    /// </summary>
    private void OnBinding()
    {
     if (Config.Target == PlatformTarget.BralalixIos || Config.Target == PlatformTarget.Bralalix
			|| Config.Target == PlatformTarget.BralalixMD) 
		{
			if (PlayerPrefs.GetInt ("isGuest")==1)
				BindAccountController.Show ("bindAccount");
			else 
				BindAccountController.Show ("changePassword");

		}
		else
	        PlatformManager.GetInstance().ExtraFunction("bind");
    }

    /// <summary>
    /// Hides this settings module through ModuleManager; OnNotice calls this before opening the
    /// bulletin board.
    /// </summary>
    private void OnClose()
    {
        ModuleManager.Hide(gameObject);
    }
}
