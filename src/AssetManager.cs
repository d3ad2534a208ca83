using System;
using UnityEngine;

/// <summary>
/// Loads assets through Resources. The Load... methods give the prefab itself (the caller makes
/// copies); LoadModule gives a copy of a module's prefab, named after the module.
/// </summary>
public static class AssetManager
{
    public static GameObject Load(string path)
    {
        return Resources.Load(path, typeof(GameObject)) as GameObject;
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    public static GameObject LoadAtModule(string name, string module)
    {
        return Load(AssetURI.GetModulePath(module, name));
    }

    public static GameObject LoadAtControls(string name)
    {
        return Load(AssetURI.GetControlsPath(name));
    }

    public static GameObject LoadAtCommon(string name)
    {
        return Load(AssetURI.GetCommonPath(name));
    }

    public static UnityEngine.Object LoadAtCommon(string name, Type type)
    {
        return Resources.Load(AssetURI.GetCommonPath(name), type);
    }

    /// <summary>
    /// A new copy of the module's prefab ("Modules/Name/Name"), named Name; null if there is none.
    /// </summary>
    public static GameObject LoadModule(string name)
    {
        GameObject prefab = LoadAtModule(name, name);
        if (prefab == null)
        {
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = name;
        return go;
    }
}
