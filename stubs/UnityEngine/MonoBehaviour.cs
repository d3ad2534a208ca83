// Stand-in for the Unity engine (UnityEngine): MonoBehaviour life cycle, coroutines, SendMessage, the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        internal object mWait;
        internal int mFrame;
        internal double mResumeTime;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
        }
    }

    public abstract class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mEnabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
    }

    // Runs the engine: one call per frame, made by the host or a test. Nothing runs by itself.
    public static class EngineLoop
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        private static readonly List<Object> mDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> mMethods = new Dictionary<(Type, string, int), MethodInfo>();

        // Set by Application.Quit; the host stops when it sees it.
        public static bool QuitRequested { get; internal set; }

        private static void RemoveDestroyed()
        {
            for (int i = Behaviours.Count - 1; i >= 0; i--)
            {
                if (Behaviours[i].mDestroyed)
                {
                    Behaviours.RemoveAt(i);
                }
            }
        }

        public static void Frame(float deltaTime)
        {
            // Unity's frame also runs FixedUpdate, physics and rendering callbacks such as OnGUI.
            // This loop calls only Start, Update, the coroutines and LateUpdate, and then carries
            // out the queued destroys.
            Time.Advance(deltaTime);
            RemoveDestroyed();
            // A behaviour that a Start adds starts in the same frame, before the Updates; one already
            // given to Destroy never starts.
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                {
                    if (!mb.mStarted && Live(mb) && !mDestroys.Contains(mb))
                    {
                        mb.mStarted = again = true;
                        if (Call(mb, "Start", null) is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
            }
            MonoBehaviour[] all = Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.mStarted && Live(mb))
                {
                    Call(mb, "Update", null);
                }
            }
            RunCoroutines();
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.mStarted && Live(mb))
                {
                    Call(mb, "LateUpdate", null);
                }
            }
            RunDestroys();
        }

        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                DestroyNow(root);
            }
            Roots.Clear();
            mCoroutines.Clear();
            mDestroys.Clear();
            RemoveDestroyed();
            Time.Reset();
            QuitRequested = false;
        }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.mDestroyed && mb.mAwoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // Finds the most derived method of that name (any visibility) with at most maxParams parameters.
        private static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            if (mMethods.TryGetValue((type, name, maxParams), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length <= maxParams && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            mMethods[(type, name, maxParams)] = found;
            return found;
        }

        private static object Call(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, args);
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            // Unity does not send messages to inactive game objects. This stub reaches every
            // behaviour on the object whatever its active or enabled state, and skips a behaviour
            // only when it has been destroyed.
            foreach (Component c in go.mComponents.ToArray())
            {
                MethodInfo m = c is MonoBehaviour mb && !mb.mDestroyed ? FindMethod(mb.GetType(), name, 1) : null;
                if (m != null)
                {
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    object arg = value == null && ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : value;
                    Invoke((MonoBehaviour)c, m, ps.Length == 0 ? null : new object[] { arg });
                }
            }
            return received;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    RefreshBehaviour(mb);
                }
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        // Awake when first active in the hierarchy, then OnEnable/OnDisable as active and enabled change.
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.mDestroyed)
            {
                return;
            }
            if (!mb.mAwoken && mb.gameObject.activeInHierarchy)
            {
                mb.mAwoken = true;
                Call(mb, "Awake", null);
            }
            bool active = mb.gameObject.activeInHierarchy;
            if (active && mb.enabled && mb.mAwoken && !mb.mEnabledCalled && !mb.mDestroyed)
            {
                mb.mEnabledCalled = true;
                Call(mb, "OnEnable", null);
            }
            else if ((!active || !mb.enabled) && mb.mEnabledCalled)
            {
                mb.mEnabledCalled = false;
                Call(mb, "OnDisable", null);
            }
            if (!active)
            {
                StopCoroutines(mb);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            mDestroys.Add(obj);
        }

        private static void RunDestroys()
        {
            while (mDestroys.Count > 0)
            {
                Object[] due = mDestroys.ToArray();
                mDestroys.Clear();
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Teardown(go);
                Transform t = go.transform;
                if (t.mParent != null)
                {
                    t.mParent.mChildren.Remove(t);
                }
                Roots.Remove(go);
                go.mScene = false;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    End(mb);
                }
                c.gameObject.mComponents.Remove(c);
                c.mDestroyed = true;
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        private static void Teardown(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    End(mb);
                }
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                Teardown(child.gameObject);
            }
            foreach (Component c in go.mComponents)
            {
                c.mDestroyed = true;
            }
            go.mDestroyed = true;
        }

        private static void End(MonoBehaviour mb)
        {
            if (mb.mDestroyed)
            {
                return;
            }
            if (mb.mEnabledCalled)
            {
                mb.mEnabledCalled = false;
                Call(mb, "OnDisable", null);
            }
            if (mb.mAwoken)
            {
                Call(mb, "OnDestroy", null);
            }
            mb.mDestroyed = true;
            StopCoroutines(mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            mCoroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine to its next yield; a nested routine that has already ended lets it go on at once.
        private static void Step(Coroutine co)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = co.mRoutine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    co.mDone = true;
                    foreach (Coroutine waiting in mCoroutines.ToArray())
                    {
                        if (!waiting.mDone && waiting.mWait == co)
                        {
                            Step(waiting);
                        }
                    }
                    return;
                }
                object wait = co.mRoutine.Current;
                co.mFrame = Time.frameCount;
                if (wait is WaitForSeconds seconds)
                {
                    co.mResumeTime = Time.mTime + seconds.mSeconds;
                }
                else if (wait is IEnumerator nested)
                {
                    wait = StartCoroutine(co.mOwner, nested);
                }
                co.mWait = wait;
                if (!(wait is Coroutine c && c.mDone))
                {
                    return;
                }
            }
        }

        // Any other yielded value (null, a number, ...) waits for the next frame, as in Unity.
        private static bool Ready(Coroutine co)
        {
            switch (co.mWait)
            {
                case WaitForSeconds _:
                    return Time.mTime + 1e-6 >= co.mResumeTime;
                case WWW www:
                    return www.isDone;
                case Coroutine c:
                    return c.mDone;
                default:
                    return Time.frameCount > co.mFrame;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in mCoroutines.ToArray())
            {
                if (!co.mDone && co.mOwner.mDestroyed)
                {
                    co.mDone = true;
                }
                if (!co.mDone && Ready(co))
                {
                    Step(co);
                }
            }
            for (int i = mCoroutines.Count - 1; i >= 0; i--)
            {
                if (mCoroutines[i].mDone)
                {
                    mCoroutines.RemoveAt(i);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in mCoroutines)
            {
                if (ReferenceEquals(co.mOwner, owner))
                {
                    co.mDone = true;
                }
            }
        }
    }
}
