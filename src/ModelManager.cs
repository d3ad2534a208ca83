using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Holds one instance of each model type, made on first use.
/// </summary>
public static class ModelManager
{
    private static Dictionary<Type, Model> mModels = new Dictionary<Type, Model>();

    public static T GetModel<T>() where T : Model
    {
        return (T)GetModel(typeof(T));
    }

    /// <summary>
    /// Finds the model type by its full name in the loaded assemblies; null if there is none.
    /// </summary>
    public static Model GetModel(string name)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(name);
            if (type != null && typeof(Model).IsAssignableFrom(type))
            {
                return GetModel(type);
            }
        }
        return null;
    }

    private static Model GetModel(Type type)
    {
        Model model;
        if (!mModels.TryGetValue(type, out model))
        {
            model = (Model)Activator.CreateInstance(type);
            mModels[type] = model;
        }
        return model;
    }
}
