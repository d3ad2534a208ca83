// Stand-in for the Unity engine (UnityEngine): Object with Unity's null rules, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        private string mName = string.Empty;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal static bool Alive(Object o)
        {
            return (object)o != null && !o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = Alive(a), bAlive = Alive(b);
            return aAlive && bAlive ? ReferenceEquals(a, b) : aAlive == bAlive;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && mDestroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return mDestroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original)
        {
            if (!Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
            {
                Object asset = original.ShallowCopy();
                asset.mName = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool fromTemplate = source.transform.root.gameObject.mTemplate;
            GameObject copy = CopyTree(source, map, fromTemplate);
            foreach (Object o in new List<Object>(map.Values))
            {
                if (o is Component comp && !(o is Transform))
                {
                    RemapFields(comp, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.mScene = true;
            EngineLoop.Roots.Add(copy);
            EngineLoop.Refresh(copy);
            return map[original];
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool fromTemplate)
        {
            GameObject copy = new GameObject(src.name, false);
            copy.mActiveSelf = src.mActiveSelf;
            copy.layer = src.layer;
            copy.mPlaceholder = src.mPlaceholder || fromTemplate;
            Transform st = src.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[src] = copy;
            map[st] = ct;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed)
                {
                    continue;
                }
                // The clone keeps every field of the source, private and non-serialized ones
                // included. This is unlike Unity, whose Instantiate carries over only serialized
                // fields and leaves the others at their initial values.
                Component cc = (Component)c.ShallowCopy();
                cc.mGameObject = copy;
                if (cc is MonoBehaviour mb)
                {
                    mb.mAwoken = false;
                    mb.mStarted = false;
                    mb.mEnabledCalled = false;
                    EngineLoop.Behaviours.Add(mb);
                }
                copy.mComponents.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.mChildren)
            {
                CopyTree(child.gameObject, map, fromTemplate).transform.AttachRaw(ct);
            }
            return copy;
        }

        // Fields that point into the copied hierarchy are pointed at the copy; lists and arrays are copied.
        private static void RemapFields(Component comp, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = comp.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    object v = f.GetValue(comp);
                    if (v is Object o)
                    {
                        if (map.TryGetValue(o, out Object m))
                        {
                            f.SetValue(comp, m);
                        }
                    }
                    else if (v is Delegate)
                    {
                        f.SetValue(comp, null);
                    }
                    else if (v is Array a && a.Rank == 1)
                    {
                        Array n = (Array)a.Clone();
                        for (int i = 0; i < n.Length; i++)
                        {
                            if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                            {
                                n.SetValue(me, i);
                            }
                        }
                        f.SetValue(comp, n);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList n = (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < n.Count; i++)
                        {
                            if (n[i] is Object e && map.TryGetValue(e, out Object me))
                            {
                                n[i] = me;
                            }
                        }
                        f.SetValue(comp, n);
                    }
                }
            }
        }

        public static void Destroy(Object obj)
        {
            if (Alive(obj))
            {
                EngineLoop.QueueDestroy(obj);
            }
        }

        /// <summary>
        /// In this stub the body is empty, so the object gets no special treatment. Unity instead
        /// keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public abstract class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public abstract class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    if (this is MonoBehaviour mb && mGameObject != null)
                    {
                        EngineLoop.RefreshBehaviour(mb);
                    }
                }
            }
        }
    }
}
