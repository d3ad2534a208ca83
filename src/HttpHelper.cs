using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

public static class HttpHelper
{
    /// <summary>
    /// Posts the fields as a form and hands the reply text to the callback, or "error" on failure or
    /// timeout (milliseconds). The call waits for the reply.
    /// </summary>
    public static void CreatePostHttpResponse(string url, IDictionary<string, string> fields, NotificationObserver callback, int timeout)
    {
        string text;
        try
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromMilliseconds(timeout);
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new FormUrlEncodedContent(fields);
                using (HttpResponseMessage response = client.Send(request))
                {
                    response.EnsureSuccessStatusCode();
                    using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                    {
                        text = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Log("Http post " + url + " failed: " + e.Message);
            text = "error";
        }
        if (callback != null)
        {
            callback(text);
        }
    }
}
