/*
 * Requests login-time notices from the game server and turns each reply into an ASObject for the
 * controller. OnPreAnnouncement and OnFront post the app, version, platform and channel IDs to two
 * endpoints with a 10000 timeout. Their callbacks split the reply on '*' and map each piece, by
 * position, to a fixed list of field names. They then notify observers under
 * "Open_pre_announcement" or "Open_frontt". The controller reads and sets type to pick which
 * request to make.
 */
using ASArray = System.Collections.Generic.List<object>;
using System.Collections.Generic;
using UnityEngine;

public class PreAnnouncementModel : Model
{
    public int type = 0;

    /// <summary>
    /// A reply equal to "error" is ignored, so no observer is notified. Fields are matched by
    /// position: "1*0*..." gives stop_server "1" and is_update_flag "0". count is the smaller of
    /// the two lengths, so keys past the end of the reply are absent from values.
    /// </summary>
    private void RequestCallback(object arg)
    {
        string str = arg.ToString();
        if (str != "error")
        {
            Logger.Log("Check update and return:" + str);
            string[] datalist = str.Split('*');
            string[] keyList = new string[]{"stop_server", "is_update_flag", "is_update_url", "is_force_update_flag",
                                                "cur_version_id", "abstract", "area", "time_str", "content",
                                                "reward_str", "channel_id", "is_update_sdk", "real_download_url", "is_show_close"};
            int count = Mathf.Min(keyList.Length, datalist.Length);
            var values = new ASObject();
            for (int i = 0; i < count; i++)
            {
                if (i < datalist.Length)
                    values[keyList[i]] = datalist[i];
                else
                    values[keyList[i]] = string.Empty;
            }
            NotifyAnObserver("Open_pre_announcement", values);
            // After observers have run, an update flag plus both SDK fields also starts the
            // platform update straight away.
            if (int.Parse((string)values["is_update_flag"]) == 1 && values.ContainsKey("is_update_sdk") && values.ContainsKey("real_download_url"))
            {
                AppUpdate(values);
            }
        }
    }

    /// <summary>
    /// is_force_update_flag and is_update_sdk go through int.Parse, so both must be numeric
    /// strings; the other three fields are passed as they are.
    /// </summary>
    public void AppUpdate(ASObject data)
    {
        PlatformManager.GetInstance().AppUpdate(int.Parse((string)data["is_force_update_flag"]), (string)data["cur_version_id"]
            , (string)data["is_update_url"], int.Parse((string)data["is_update_sdk"]), (string)data["real_download_url"]);
        
    }

    public void OnPreAnnouncement()
    {
        string url = "http://" + Config.Host + "/api/loginmsg/getLoginMessage.php";
        IDictionary<string, string> names = new Dictionary<string, string>();
        names.Add("appid", Config.AppID);
        names.Add("versionid", Config.Version);
        names.Add("platform_id", Config.Platform);
        names.Add("channel_id", Config.Channel);
        Logger.Log("Check update: " + url + "\n" + Config.AppID + "," + Config.Version + "," + Config.Platform + "," + Config.Channel);
        HttpHelper.CreatePostHttpResponse(url, names, RequestCallback, 10000);
    }


    /// <summary>
    /// Unlike RequestCallback, this walks every key and fills those past the end of the reply with
    /// empty strings, so every key is present.
    /// </summary>
    private void FrontRequestCallback(object arg)
    {
        string str = arg.ToString();
        if (str != "error")
        {
            Logger.Log("Check prerequisite notice return:" + str);
            string[] datalist = str.Split('*');
            string[] keyList = new string[]{"stop_server", "is_update_flag", "is_update_url", "is_force_update_flag",
                                                "cur_version_id", "abstract", "area", "time_str", "content",
                                                "reward_str", "channel_id", "is_update_sdk", "real_download_url", "is_show_close"};
            var values = new ASObject();
            for (int i = 0; i < keyList.Length; i++)
            {
                if (datalist.Length > i)
                    values[keyList[i]] = datalist[i];
                else
                    values[keyList[i]] = string.Empty;
            }
            NotifyAnObserver("Open_frontt", values);
        }
    }

    /// <summary>
    /// Same parameters and timeout as OnPreAnnouncement, but a different endpoint, and the reply
    /// goes to FrontRequestCallback.
    /// </summary>
    public void OnFront()
    {
        string url = "http://" + Config.Host + "/api/loginmsg/getFrontMessage.php";
        IDictionary<string, string> names = new Dictionary<string, string>();
        names.Add("appid", Config.AppID);
        names.Add("versionid", Config.Version);
        names.Add("platform_id", Config.Platform);
        names.Add("channel_id", Config.Channel);
        Logger.Log("Check update: " + url + "\n" + Config.AppID + "," + Config.Version + "," + Config.Platform + "," + Config.Channel);
        HttpHelper.CreatePostHttpResponse(url, names, FrontRequestCallback, 10000);
    }
}
