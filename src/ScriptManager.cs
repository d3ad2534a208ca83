using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the script assemblies downloaded with the script pack; AddScript adds a screen script by
/// type name from them, else from the game's own assembly.
/// </summary>
public class ScriptManager
{
    private static ScriptManager mInstance;

    private readonly List<Assembly> mAssemblies = new List<Assembly>();

    public static ScriptManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new ScriptManager();
        }
        return mInstance;
    }

    public void Load(byte[] bytes)
    {
        mAssemblies.Add(Assembly.Load(bytes));
    }

    public static UIScriptBehaviour AddScript(GameObject go, string typeName)
    {
        Type type = null;
        foreach (Assembly assembly in GetInstance().mAssemblies)
        {
            if (type == null)
            {
                type = assembly.GetType(typeName);
            }
        }
        if (type == null)
        {
            type = typeof(ScriptManager).Assembly.GetType(typeName);
        }
        return go.AddComponent(type) as UIScriptBehaviour;
    }
}
