// Stand-in for the Unity engine (UnityEngine): GameObject and Transform hierarchy, components, paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mScene;
        internal bool mTemplate;
        internal bool mPlaceholder;
        private readonly Transform mTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (inScene)
            {
                mScene = true;
                EngineLoop.Roots.Add(this);
            }
        }

        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = mTransform.mParent;
                return !mDestroyed && mActiveSelf && (parent != null ? parent.gameObject.activeInHierarchy : mScene);
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf != value)
            {
                mActiveSelf = value;
                EngineLoop.Refresh(this);
            }
        }

        // A prefab sets its script's public references; on a placeholder each unset one is a child
        // named after the field (with that component), and an unset array is empty. A kind (an enum
        // field) is the member the object is named after, if any ("Boss": Type.Boss).
        private void FillPrefabFields(MonoBehaviour mb)
        {
            foreach (System.Reflection.FieldInfo f in mb.GetType().GetFields())
            {
                string assembly = f.DeclaringType.Assembly.GetName().Name;
                // Unity never sets fields from the object's name. Here a name that matches a
                // member, in any case, replaces whatever the enum field held. Enum.TryParse also
                // accepts numbers, so a name such as "2" picks the member with value 2.
                if (f.FieldType.IsEnum && !f.IsStatic && Enum.TryParse(f.FieldType, name, true, out object kind))
                {
                    f.SetValue(mb, kind);
                }
                // Unity fills a prefab's references from saved data. Here only public instance
                // fields that are still null and are declared outside the UnityEngine and NGUI
                // assemblies are made up.
                if (f.IsStatic || f.GetValue(mb) != null || assembly == "UnityEngine" || assembly == "NGUI")
                {
                    continue;
                }
                if (f.FieldType.IsArray && (f.FieldType.GetElementType() == typeof(GameObject) || CanAdd(f.FieldType.GetElementType())))
                {
                    f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType == typeof(GameObject) || (CanAdd(f.FieldType) && !(f.FieldType.Assembly == f.DeclaringType.Assembly && HasAbove(f.FieldType))))
                {
                    // For example, a field "scrollView" of a component type gets a child named
                    // scrollView that carries that component. A component type from the script's
                    // own assembly that is already on this object or an ancestor is left null.
                    GameObject child = AddPlaceholder(transform, f.Name);
                    f.SetValue(mb, f.FieldType == typeof(GameObject) ? child : (object)child.GetComponent(f.FieldType));
                }
            }
        }

        internal static GameObject AddPlaceholder(Transform parent, string name)
        {
            GameObject child = new GameObject(name, false);
            child.mPlaceholder = true;
            child.transform.SetParent(parent, false);
            return child;
        }

        // Stops a script whose fields lead back to its own type from filling without end.
        private bool HasAbove(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.mComponents.Exists(c => type.IsInstanceOfType(c)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (mPlaceholder)
                {
                    FillPrefabFields(mb);
                }
                EngineLoop.Behaviours.Add(mb);
                EngineLoop.RefreshBehaviour(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // On a placeholder (a prefab template or a copy of one) a missing component is added.
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (!c.mDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // Unity's GetComponent gives null here. On a placeholder only concrete Component types
            // other than Transform are added, and the new component's fields are filled as
            // AddComponent does on placeholders.
            return mPlaceholder && CanAdd(type) ? AddComponent(type) : null;
        }

        public T GetComponent<T>()
        {
            return GetComponent(typeof(T)) is T t ? t : default(T);
        }

        public T[] GetComponents<T>()
        {
            return mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, includeInactive, found);
            return found.ToArray();
        }

        private void Collect(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(mComponents.Where(c => !c.mDestroyed && type.IsInstanceOfType(c)));
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                child.gameObject.Collect(type, includeInactive, found);
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            if (found.Length > 0)
            {
                return found[0];
            }
            // Unity's GetComponentInChildren gives null when nothing matches. Under a placeholder,
            // a missing UIGrid, for example, is sought on a child named Grid, which Transform.Find
            // returns or makes, and it is added there when that child is a placeholder.
            return mPlaceholder && CanAdd(typeof(T)) ? (T)(object)ChildFor(typeof(T)).GetComponent(typeof(T)) : default(T);
        }

        // A component missing under a placeholder is on a child named after its type ("ListContent").
        private GameObject ChildFor(Type type)
        {
            string name = type.Name.StartsWith("UI") ? type.Name.Substring(2) : type.Name;
            return mTransform.Find(name).gameObject;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (activeInHierarchy && !EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // A name, or a path of names ("A/B"; a leading '/' starts at a scene root); active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in EngineLoop.Roots.ToArray())
            {
                GameObject hit = FindFrom(root.transform, parts, !name.StartsWith("/"));
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }

        private static GameObject FindFrom(Transform t, string[] parts, bool deep)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            Transform cur = t.name == parts[0] ? t : null;
            for (int i = 1; i < parts.Length && cur != null; i++)
            {
                cur = cur.mChildren.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
            }
            if (cur != null)
            {
                return cur.gameObject;
            }
            if (deep)
            {
                foreach (Transform child in t.mChildren.ToArray())
                {
                    GameObject hit = FindFrom(child, parts, true);
                    if (hit != null)
                    {
                        return hit;
                    }
                }
            }
            return null;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.mParent != null)
                {
                    t = t.mParent;
                }
                return t;
            }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, point);
            return mParent == null ? v : mParent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (mParent != null)
            {
                point = mParent.InverseTransformPoint(point);
            }
            Vector3 v = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject go = gameObject;
            parent = Alive(parent) ? parent : null;
            if (ReferenceEquals(parent, mParent) && (parent != null || go.mScene))
            {
                return;
            }
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            bool inScene = root.gameObject.mScene;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            else if (go.mScene)
            {
                EngineLoop.Roots.Remove(go);
            }
            go.mScene = false;
            mParent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
            }
            else if (inScene)
            {
                go.mScene = true;
                EngineLoop.Roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
            }
            EngineLoop.Refresh(go);
        }

        internal void AttachRaw(Transform parent)
        {
            mParent = parent;
            parent.mChildren.Add(this);
        }

        // Walks the path one child name at a time; under a placeholder, a missing child is made.
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = cur.mChildren.FirstOrDefault(c => c.name == part);
                // Unity's Transform.Find gives null for a missing child. Under a placeholder the
                // child is first sought with the case of its first letter flipped, then made as a
                // new placeholder, so every later part of the path below it is made too.
                if (next == null)
                {
                    if (!cur.gameObject.mPlaceholder)
                    {
                        return null;
                    }
                    next = OtherCase(cur, part);
                }
                if (next == null)
                {
                    next = GameObject.AddPlaceholder(cur, part).transform;
                }
                cur = next;
            }
            return cur;
        }

        // In a placeholder a child made for a field ("scrollView") answers to "ScrollView" too.
        private static Transform OtherCase(Transform parent, string name)
        {
            string first = name.Substring(0, 1);
            string other = (first == first.ToUpperInvariant() ? first.ToLowerInvariant() : first.ToUpperInvariant()) + name.Substring(1);
            foreach (Transform child in parent.mChildren)
            {
                if (child.name == other)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
