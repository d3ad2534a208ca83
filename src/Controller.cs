using UnityEngine;

/// <summary>
/// The controller of a module's screen. The module is named after the class without "Controller"
/// (LoginController: module "Login"); Load gives a prefab of that module.
/// </summary>
public class Controller : MonoBehaviour
{
    // Whether the screen may be crossed (left) while it is open; a guide turns it off.
    protected bool mIsCorss = true;

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected string ModuleName
    {
        get
        {
            string name = GetType().Name;
            return name.EndsWith("Controller") ? name.Substring(0, name.Length - "Controller".Length) : name;
        }
    }

    protected GameObject Load(string name)
    {
        return AssetManager.LoadAtModule(name, ModuleName);
    }
}
