// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs, Time, Debug, Screen, audio, animation, colliders, camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        Android = 11,
        LinuxPlayer = 13,
        IPhonePlayer = 8
    }

    public static class Application
    {
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                path = string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : (OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer); }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    // Kept in persistentDataPath/PlayerPrefs.txt, one "key<TAB>type<TAB>value" line each (escaped).
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        private static string mFile;

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (file != mFile)
                {
                    mFile = file;
                    mValues.Clear();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3)
                        {
                            string value = Uri.UnescapeDataString(parts[2]);
                            mValues[Uri.UnescapeDataString(parts[0])] = parts[1] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                                : parts[1] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                    }
                }
                return mValues;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            IEnumerable<string> lines = Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s")
                + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(mFile, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Time
    {
        private static readonly Stopwatch mClock = Stopwatch.StartNew();
        internal static double mTime;
        private static float mDeltaTime;
        private static int mFrameCount;

        public static float deltaTime { get { return mDeltaTime; } }
        public static float time { get { return (float)mTime; } }
        public static int frameCount { get { return mFrameCount; } }
        public static float realtimeSinceStartup { get { return (float)mClock.Elapsed.TotalSeconds; } }

        internal static void Advance(float deltaTime)
        {
            mDeltaTime = deltaTime;
            mTime += deltaTime;
            mFrameCount++;
        }

        internal static void Reset()
        {
            mTime = 0;
            mDeltaTime = 0f;
            mFrameCount = 0;
        }
    }

    // Writes to standard error, so that standard output stays the host's.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float time { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1f;
        public float time;
    }

    public class Animation : Behaviour, IEnumerable
    {
        private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!mStates.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState { name = name };
                    mStates[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation)
        {
            this[animation].time = 0f;
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public IEnumerator GetEnumerator() { return mStates.Values.ToList().GetEnumerator(); }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;

        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }
}
