// Replacement for NGUI (global namespace): EventDelegate, NGUITools, NGUIMath and ByteReader.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// A call kept in a list: a Callback.
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // Runs each delegate that is in the list when the call starts and still in it when its turn
    // comes; a oneShot one is taken out. An exception is logged and the rest still run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null || !list.Contains(del))
            {
                continue;
            }
            if (del.oneShot)
            {
                list.Remove(del);
            }
            try
            {
                if (del.mCallback != null)
                {
                    del.mCallback();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    // A callback already in the list is not added twice.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate del in list)
        {
            if (del.mCallback != null && del.mCallback == callback)
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].mCallback != null && list[i].mCallback == callback)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

public static class NGUITools
{
    // Includes both bounds.
    public static int RandomRange(int min, int max)
    {
        return min == max ? min : UnityEngine.Random.Range(min, max + 1);
    }

    public static GameObject AddChild(GameObject parent)
    {
        return Attach(parent, new GameObject());
    }

    // A copy of prefab under parent, at its origin, unscaled, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Attach(parent, UnityEngine.Object.Instantiate(prefab));
    }

    // Takes a GameObject out of its parent at once, then destroys it.
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        UnityEngine.Object.Destroy(obj);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = Find<T>(t.gameObject);
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    // The first T on go, or null: unlike GetComponent on a placeholder, never adds one.
    internal static T Find<T>(GameObject go) where T : Component
    {
        T[] comps = go.GetComponents<T>();
        return comps.Length > 0 ? comps[0] : null;
    }

    private static GameObject Attach(GameObject parent, GameObject go)
    {
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class NGUIMath
{
    // Where the pivot sits in a rect, from 0 (left, bottom) to 1 (right, top).
    public static void GetPivotOffset(UIWidget.Pivot pivot, out float x, out float y)
    {
        x = (int)pivot % 3 * 0.5f;
        y = 1f - (int)pivot / 3 * 0.5f;
    }

    // Bounds, in trans's local space, of the enabled widgets on trans and below it.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget widget in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!widget.enabled)
            {
                continue;
            }
            // A widget here is centred on its object.
            float left = -0.5f * widget.width;
            float bottom = -0.5f * widget.height;
            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 local = new Vector3(left + (corner % 2) * widget.width, bottom + (corner / 2) * widget.height, 0f);
                Vector3 p = trans.InverseTransformPoint(widget.transform.TransformPoint(local));
                min = any ? new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z)) : p;
                max = any ? new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z)) : p;
                any = true;
            }
        }
        return new Bounds { size = max - min };
    }
}

public class ByteReader
{
    private byte[] mBuffer;

    public ByteReader(TextAsset asset)
    {
        mBuffer = asset.bytes;
    }

    // Reads "key<separator>value" lines as UTF-8 text. Empty lines, lines starting with "//" and
    // lines without the separator are skipped; a later key replaces an earlier one; "\n" in a
    // value becomes a new line. With trim, keys and values lose their surrounding spaces.
    public Dictionary<string, string> ReadDictionary(bool trim, char separator)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        string text = Encoding.UTF8.GetString(mBuffer).TrimStart('\uFEFF');
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            string check = line.Trim();
            int index = line.IndexOf(separator);
            if (check.Length == 0 || check.StartsWith("//") || index < 0)
            {
                continue;
            }
            string key = line.Substring(0, index);
            string value = line.Substring(index + 1);
            if (trim)
            {
                key = key.Trim();
                value = value.Trim();
            }
            dict[key] = value.Replace("\\n", "\n");
        }
        return dict;
    }
}
