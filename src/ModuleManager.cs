using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the game's modules under Parent, each made once from its prefab; showing one hides the
/// current one unless told not to.
/// </summary>
public static class ModuleManager
{
    public static Transform Parent;

    private static readonly Dictionary<string, GameObject> mModules = new Dictionary<string, GameObject>();
    private static GameObject mCurrent;

    public static GameObject Current
    {
        get { return mCurrent; }
    }

    public static GameObject City
    {
        get
        {
            Transform city = Parent != null ? Parent.Find("City") : null;
            return city != null ? city.gameObject : null;
        }
    }

    /// <summary>
    /// With hideCurrent the current module is hidden and this one becomes current; otherwise it opens on top.
    /// </summary>
    public static GameObject Show(string name, Transform parent = null, bool hideCurrent = true)
    {
        parent = parent != null ? parent : Parent;
        GameObject go;
        if (!mModules.TryGetValue(name, out go) || go == null)
        {
            go = AssetManager.LoadModule(name);
            if (go == null)
            {
                Debug.LogError("ModuleManager: no module " + name);
                return null;
            }
            mModules[name] = go;
        }
        if (hideCurrent && mCurrent != null && mCurrent != go)
        {
            Hide(mCurrent, true);
        }
        if (go.transform.parent != parent)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        go.SetActive(true);
        if (hideCurrent)
        {
            mCurrent = go;
        }
        return go;
    }

    public static void Hide()
    {
        if (mCurrent != null)
        {
            Hide(mCurrent);
        }
    }

    /// <summary>
    /// Hides a module, or destroys it so that the next Show makes it anew.
    /// </summary>
    public static void Hide(GameObject module, bool destroy = false)
    {
        if (module == mCurrent)
        {
            mCurrent = null;
        }
        if (destroy)
        {
            mModules.Remove(module.name);
            Object.Destroy(module);
        }
        else
        {
            module.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every module, as when going back to the login screen.
    /// </summary>
    public static void Clear()
    {
        foreach (GameObject go in mModules.Values)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        mModules.Clear();
        mCurrent = null;
    }
}
