// Stand-in for the Unity engine (UnityEngine): Resources, prefab templates, asset bundles (folders of files), WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] mBytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            mBytes = bytes;
        }

        public byte[] bytes { get { return mBytes; } }
        public string text { get { return Decode(mBytes); } }

        internal static string Decode(byte[] bytes)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> mCache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string file = TextFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            }
            return LoadAsset(path, type);
        }

        // Editor-only in Unity: here a text file at that path under the app folder, else null.
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, assetPath);
            return typeof(T) == typeof(TextAsset) && File.Exists(file) ? new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)) as T : null;
        }

        private static string TextFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            // Unity's Resources.Load finds nothing for a path with an extension. Here an exact
            // file name is accepted too; otherwise the first file in ordinal order whose name
            // without extension matches is used.
            if (File.Exists(full) || !Directory.Exists(dir))
            {
                return File.Exists(full) ? full : null;
            }
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        // A prefab is a template (outside the scene) carrying the game's MonoBehaviour of its name;
        // a component type gives the template's component; other assets are blank instances.
        internal static Object LoadAsset(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Unity's Resources.Load gives null for a missing path. Here a GameObject request
            // always gets a template cached by path, and a component request gets that template's
            // component. Any other type gets a blank instance cached by type and path.
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject template = Template(path, name);
                return typeof(Component).IsAssignableFrom(type) ? template.GetComponent(type) : template;
            }
            string key = type.FullName + ":" + path;
            if (!mCache.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                mCache[key] = asset;
            }
            return asset;
        }

        private static GameObject Template(string path, string name)
        {
            string key = "prefab:" + path;
            if (mCache.TryGetValue(key, out Object cached) && cached != null)
            {
                return (GameObject)cached;
            }
            GameObject template = new GameObject(name, false);
            template.mTemplate = true;
            template.mPlaceholder = true;
            Type type = FindBehaviour(name);
            if (type != null)
            {
                template.AddComponent(type);
            }
            mCache[key] = template;
            return template;
        }

        private static Type FindBehaviour(string name)
        {
            List<Type> types = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(t => t != null).ToArray();
                }
                types.AddRange(all.Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract));
            }
            string window = name.EndsWith("Window") ? name.Substring(0, name.Length - 6) + "Controller" : null;
            // Unity loads a prefab's saved components; here one script is picked by class name,
            // first hit in this order. For example, LoginWindow tries LoginWindow, UILoginWindow,
            // LoginWindowController, LoginController, then LoginWindowModule.
            string[] candidates = { name, "UI" + name, name + "Controller", window, name + "Module" };
            foreach (string candidate in candidates)
            {
                Type hit = candidate == null ? null : types.FirstOrDefault(t => t.Name == candidate);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }
    }

    // An asset bundle here is a folder of files: a directory (file://) or a folder URL (http://).
    public class AssetBundle : Object
    {
        private readonly string mBase;
        private readonly List<string> mFiles;
        private bool mUnloaded;

        internal AssetBundle(string baseLocation, List<string> files)
        {
            mBase = baseLocation;
            mFiles = files;
        }

        public Object Load(string name, Type type)
        {
            if (mUnloaded)
            {
                return null;
            }
            string file = mFiles.FirstOrDefault(f => f == name || Path.GetFileNameWithoutExtension(f) == name);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                byte[] data = file == null ? null : Read(file);
                return data == null ? null : new TextAsset(name, data);
            }
            // Other requests fall through to Resources.LoadAsset, so a name the bundle lacks still
            // gets a prefab template or a blank asset. Unity's AssetBundle.Load gives null in that
            // case.
            return Resources.LoadAsset(name, type);
        }

        private byte[] Read(string file)
        {
            try
            {
                if (mBase.StartsWith("http"))
                {
                    return WWW.Http.GetByteArrayAsync(mBase.TrimEnd('/') + "/" + Uri.EscapeDataString(file)).GetAwaiter().GetResult();
                }
                return File.ReadAllBytes(Path.Combine(mBase, file));
            }
            catch (Exception e)
            {
                Debug.LogError("AssetBundle: cannot read " + file + ": " + e.Message);
                return null;
            }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored and objects already loaded stay usable, whereas Unity
            // destroys them when it is true.
            mUnloaded = true;
        }
    }

    // Downloads on a background task; isDone, progress, text, bytes and error report it.
    public class WWW : IDisposable
    {
        internal static readonly HttpClient Http = new HttpClient();
        // Downloads not yet done (a test host keeps its frames to real time while there are some).
        internal static int mInFlight;
        private readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        private volatile bool mDone;
        private volatile float mProgress;
        private string mError;
        private byte[] mBytes;
        private AssetBundle mBundle;

        public WWW(string url) : this(url, false)
        {
        }

        private WWW(string url, bool bundle)
        {
            this.url = url;
            Interlocked.Increment(ref mInFlight);
            Task.Run(() => Download(bundle));
        }

        public string url { get; }
        public bool isDone { get { return mDone; } }
        public float progress { get { return mProgress; } }
        public string error { get { return mDone ? mError : null; } }
        public byte[] bytes { get { return mDone && mBytes != null ? mBytes : new byte[0]; } }
        public string text { get { return TextAsset.Decode(bytes); } }
        public AssetBundle assetBundle { get { return mDone ? mBundle : null; } }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads again, whereas
        /// Unity reuses a cached bundle of the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, true); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        public void Dispose()
        {
            mCancel.Cancel();
        }

        private async Task Download(bool bundle)
        {
            try
            {
                bool http = url.StartsWith("http://") || url.StartsWith("https://");
                string local = http ? null : new Uri(url).LocalPath;
                if (!bundle)
                {
                    mBytes = http ? await Get(url) : await File.ReadAllBytesAsync(local, mCancel.Token);
                }
                else if (http)
                {
                    string listing = TextAsset.Decode(await Get(url));
                    List<string> files = listing.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
                    mBundle = new AssetBundle(url.Split('?')[0], files);
                }
                else if (Directory.Exists(local))
                {
                    mBundle = new AssetBundle(local, Directory.GetFiles(local).Select(Path.GetFileName).ToList());
                }
                else
                {
                    throw new DirectoryNotFoundException("Cannot load asset bundle: " + url + " not found");
                }
            }
            catch (Exception e)
            {
                mError = e is OperationCanceledException ? "aborted" : e.Message;
            }
            mProgress = 1f;
            mDone = true;
            Interlocked.Decrement(ref mInFlight);
        }

        private async Task<byte[]> Get(string address)
        {
            using (HttpResponseMessage response = await Http.GetAsync(address, mCancel.Token))
            {
                mProgress = 0.5f;
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return await response.Content.ReadAsByteArrayAsync(mCancel.Token);
            }
        }
    }
}
