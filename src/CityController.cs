/*
 * Awake gives each listed button a click that opens its module. Start collects the flag objects of
 * the four top entries and subscribes to CityModel. The model's notifications then switch a flag
 * or a whole top entry on or off by the entry's name, and OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The City: each of its navigation buttons shows the module it is named after; CityModel flags or
/// hides the top entries.
/// </summary>
public class CityController : Controller
{
    private static readonly string[] NAVIGATIONS =
    {
        "AnchorBottom/Navigations/Dungeon", "AnchorBottom/Navigations/Training", "AnchorBottom/Navigations/Formation",
        "AnchorBottom/Navigations/Activity", "AnchorBottom/Navigations/Shop", "AnchorBottom/SubNavigations/Equip",
        "AnchorBottom/SubNavigations/Tactics", "AnchorBottom/SubNavigations/Stone", "AnchorBottom/SubNavigations/Hero",
        "AnchorBottom/SubNavigations/Genuine", "AnchorBottom/SubNavigations/Dragon", "AnchorBottom/SubNavigations/Bag",
        "AnchorBottom/SubNavigations/ArmyGroup", "AnchorTop/SubNavigations/MoreActivity", "AnchorTop/SubNavigations/Arena",
        "AnchorTop/SubNavigations/SevenDay", "AnchorTop/SubNavigations/ServiceGift", "AnchorTop/SubNavigations/OnlineReward"
    };

    private static readonly string[] FLAGGED = { "MoreActivity", "SevenDay", "ServiceGift", "OnlineReward" };

    private CityModel mModel;
    private Dictionary<string, GameObject> mFlags = new Dictionary<string, GameObject>();

    // The buttons are wired when the City is made, before a guide step adds its own handler to one.
    private void Awake()
    {
        foreach (string path in NAVIGATIONS)
        {
            // The module is the last path segment: "AnchorBottom/Navigations/Dungeon" gives
            // "Dungeon".
            string module = path.Substring(path.LastIndexOf('/') + 1);
            // module is declared inside the loop, so each closure keeps its own name.
            EventDelegate.Add(UnityHelper.GetButton(transform, path).onClick, delegate { ModuleManager.Show(module); });
        }
    }

    protected override void Start()
    {
        foreach (string name in FLAGGED)
        {
            // Keys are the bare entry names, matching the name field of UpdateFlag notifications.
            mFlags[name] = UnityHelper.GetObject(transform, "AnchorTop/SubNavigations/" + name + "/Flag");
        }
        mModel = ModelManager.GetModel<CityModel>();
        mModel.AddObserver("UpdateFlag", OnUpdateFlag);
        mModel.AddObserver("UpdateVisible", OnUpdateVisible);
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("UpdateFlag", OnUpdateFlag);
            mModel.RemoveObserver("UpdateVisible", OnUpdateVisible);
            mModel = null;
        }
    }

    private void OnUpdateFlag(object data)
    {
        ASObject entry = (ASObject)data;
        // Only the four FLAGGED names are keys; any other name makes the dictionary indexer throw
        // KeyNotFoundException.
        mFlags[(string)entry["name"]].SetActive((bool)entry["flag"]);
    }

    private void OnUpdateVisible(object data)
    {
        ASObject entry = (ASObject)data;
        // The path is built under AnchorTop/SubNavigations, so only top entries can be shown or
        // hidden.
        UnityHelper.GetObject(transform, "AnchorTop/SubNavigations/" + entry["name"]).SetActive((bool)entry["visible"]);
    }
}
