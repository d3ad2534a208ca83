using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A run of the game from its start, with the server stand-in on replies made for the test.
public class Harness : IDisposable
{
    public const string Player = "{\"user\": {\"id\": 1001, \"nickname\": \"Tester\", \"level\": 12}}";
    public static readonly string Root = FindRoot();
    public readonly GameServerInstance Server;
    // The run a failed test left undisposed: the next one stops it, so that its ports are free.
    private static Harness mRunning;

    public Harness(string replies, string dataFolder = null, string dataPath = null)
    {
        if (mRunning != null)
        {
            mRunning.Dispose();
        }
        mRunning = this;
        EngineLoop.Reset();
        ResetStatics();
        dataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        string file = Path.Combine(dataPath, "replies.json");
        File.WriteAllText(file, replies);
        Server = GameServerHost.Start(file, dataFolder ?? Path.Combine(Root, "stubs/GameServer/data"), 47310, 47311);
        new GameObject("GameManager").AddComponent<GameManager>();
        RunUntil(() => !string.IsNullOrEmpty(Label("Login/Bottom/ChannelButton/Label")));
    }

    public void Dispose()
    {
        mRunning = null;
        EngineLoop.Reset();
        SocketManager.GetInstance().Close();
        Server.Stop();
    }

    // Models, timers and the socket client live as long as the program: a test starts them anew.
    private static void ResetStatics()
    {
        if (typeof(SocketManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) != null)
        {
            SocketManager.GetInstance().Close();
        }
        typeof(SocketManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ((System.Collections.IList)typeof(UpdateManager).GetField("mTimers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UpdateManager.GetInstance())).Clear();
        ((System.Collections.IDictionary)typeof(ModelManager).GetField("mModels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    // Replies that reach the City: PLAYER is the 2,1 reply, each of ENTRIES one "\"m,c\": {...}" key.
    public static string CityReplies(string player, params string[] entries)
    {
        string start = "\"/api/loginmsg/getFrontMessage.php\": \"0*0**0*1.0.0******1*0**1\", \"/api/loginmsg/getLoginMessage.php\": \"0*0**0*1.0.0******1*0**1\", "
            + "\"1,1\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}}, "
            + "\"1,3\": {\"actionResult\": {\"result\": 1, \"msg\": \"\"}, \"is_new\": 0, \"xmlpath\": \"http://127.0.0.1:47311/Xml\", \"xmlversion\": 1}, "
            + "\"2,1\": " + player;
        return "{" + start + (entries.Length == 0 ? "" : ", " + string.Join(", ", entries)) + "}";
    }

    // A run on CityReplies(PLAYER, ENTRIES) that enters the City and shows MODULE unless null.
    public static Harness Open(string module, string player, params string[] entries)
    {
        Harness game = new Harness(CityReplies(player, entries));
        game.EnterCity();
        if (module != null)
        {
            game.Show(module);
        }
        return game;
    }

    public void SignIn(string user = "alice", string password = "secret")
    {
        string window = "Login/AccountWindow(Clone)/NormalGame/Login/";
        Click("Login/Bottom/FastEnterButton");
        Type(window + "Form/Username/Input", user);
        Type(window + "Form/Password/Input", password);
        Click(window + "Login");
    }

    public void SignInAndEnter()
    {
        SignIn();
        Assert.True(Received("<- 1,1"));
        Click("Login/Bottom/EnterButton");
    }

    public void EnterCity()
    {
        SignInAndEnter();
        Assert.True(RunUntil(() => ModuleManager.City != null), "the City was not reached");
    }

    public void Show(string module)
    {
        ModuleManager.Show(module);
        Run(0.5f);
    }

    public void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.05f)
        {
            EngineLoop.Frame(0.05f);
            Pace();
        }
    }

    // Replies and downloads take real time: while one is awaited, game time runs at most 2.5 times as fast.
    private static void Pace()
    {
        Thread.Sleep(Awaiting() ? 20 : 2);
    }

    private static bool Awaiting()
    {
        if ((int)typeof(WWW).GetField("mInFlight", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) > 0)
        {
            return true;
        }
        object socket = typeof(SocketManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        if (socket == null)
        {
            return false;
        }
        foreach (System.Collections.ICollection pending in ((System.Collections.IDictionary)typeof(SocketManager).GetField("mRequests", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(socket)).Values)
        {
            if (pending.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    // Gives up after SECONDS of game time and as many of real time, for a busy machine.
    public bool RunUntil(Func<bool> done, float seconds = 10f)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0f; t < seconds || clock.Elapsed.TotalSeconds < seconds; t += 0.05f)
        {
            if (done())
            {
                return true;
            }
            EngineLoop.Frame(0.05f);
            Pace();
        }
        return done();
    }

    // The active object at PATH below the UI root (#N: the Nth child), or null.
    public static GameObject Find(string path)
    {
        GameObject root = GameObject.Find("GameManager");
        Transform node = root == null ? null : root.transform.Find("UIRoot");
        foreach (string name in path.Split('/'))
        {
            Transform next = null;
            for (int i = 0; node != null && i < node.childCount; i++)
            {
                if ((node.GetChild(i).name == name || name == "#" + i) && node.GetChild(i).gameObject.activeInHierarchy)
                {
                    next = node.GetChild(i);
                }
            }
            node = next;
        }
        return node == null ? null : node.gameObject;
    }

    public void Click(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no such object: " + path);
        UICamera.Click(go);
        Run(0.25f);
    }

    public void Type(string path, string text)
    {
        Find(path).GetComponent<UIInput>().value = text;
    }

    public static string Label(string path)
    {
        GameObject go = Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    public static bool Shows(string text)
    {
        foreach (GameObject root in EngineLoop.Roots)
        {
            foreach (UILabel label in root.GetComponentsInChildren<UILabel>(false))
            {
                if (label.text == text)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Sees(string text)
    {
        Assert.True(RunUntil(() => Shows(text)), "not shown: " + text);
    }

    public bool Received(string line)
    {
        return RunUntil(() => Server.Requests.Exists(r => r.StartsWith(line)));
    }

    public int Count(string line)
    {
        return Server.Requests.FindAll(r => r.StartsWith(line)).Count;
    }

    private static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir;
    }
}
