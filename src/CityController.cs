using UnityEngine;

/// <summary>
/// The City: each of its navigation buttons shows the module it is named after.
/// </summary>
public class CityController : Controller
{
    private static readonly string[] NAVIGATIONS =
    {
        "AnchorBottom/Navigations/Dungeon", "AnchorBottom/Navigations/Training", "AnchorBottom/Navigations/Formation",
        "AnchorBottom/Navigations/Activity", "AnchorBottom/Navigations/Shop", "AnchorBottom/SubNavigations/Equip",
        "AnchorBottom/SubNavigations/Tactics", "AnchorBottom/SubNavigations/Stone", "AnchorBottom/SubNavigations/Hero",
        "AnchorBottom/SubNavigations/Genuine", "AnchorBottom/SubNavigations/Dragon", "AnchorBottom/SubNavigations/Bag",
        "AnchorBottom/SubNavigations/ArmyGroup", "AnchorTop/SubNavigations/MoreActivity", "AnchorTop/SubNavigations/Arena"
    };

    protected override void Start()
    {
        foreach (string path in NAVIGATIONS)
        {
            string module = path.Substring(path.LastIndexOf('/') + 1);
            EventDelegate.Add(UnityHelper.GetButton(transform, path).onClick, delegate { ModuleManager.Show(module); });
        }
    }
}
