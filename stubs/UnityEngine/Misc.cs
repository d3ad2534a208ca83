// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs, Time, Debug, Screen, audio, animation, colliders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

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

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                // Unity chooses a folder for each platform. This stub reads GAME_DATA_PATH
                // instead, and falls back to PersistentData beside the executable when that
                // variable is empty. It creates the folder on every read.
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                path = string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Unity opens the URL, but this stub only logs it.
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
                            mValues[Uri.UnescapeDataString(parts[0])] = parts[1] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                    }
                }
                return mValues;
            }
        }

        private static void Set(string key, object value)
        {
            // Unity keeps a changed value in memory until Save is called or the application quits.
            // This stub instead rewrites the whole file on every SetInt or SetString.
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in Values)
            {
                lines.Add(Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : "s")
                    + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            }
            File.WriteAllLines(mFile, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value != null ? value : string.Empty); }
    }

    public static class Time
    {
        internal static double mTime;
        private static float mDeltaTime;
        private static int mFrameCount;

        public static float deltaTime { get { return mDeltaTime; } }
        public static int frameCount { get { return mFrameCount; } }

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
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real window or device size, but this stub always returns 640 by 1136.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float time { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
            time = 0f;
        }
    }

    public class AnimationState
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // Unity returns null for an animation name the component does not have. This stub
                // instead creates and keeps a new state with length 0, so an unknown name never
                // gives null.
                if (!mStates.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState();
                    mStates[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }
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
}
