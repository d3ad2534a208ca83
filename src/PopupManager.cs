using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hangs popups under the UI root (ModuleManager.Parent) or a given parent, in front of the
/// screen, and takes them down again.
/// </summary>
public static class PopupManager
{
    private static readonly List<GameObject> mPopups = new List<GameObject>();

    /// <summary>
    /// center puts the popup at its parent's origin; modal puts it in front of every panel under the root.
    /// </summary>
    public static void AddPopup(GameObject popup, bool center = false, bool modal = false, Transform parent = null)
    {
        parent = parent != null ? parent : ModuleManager.Parent;
        if (modal)
        {
            int top = 0;
            foreach (UIPanel panel in parent.root.GetComponentsInChildren<UIPanel>(true))
            {
                top = Mathf.Max(top, panel.depth);
            }
            foreach (UIPanel panel in popup.GetComponentsInChildren<UIPanel>(true))
            {
                panel.depth += top + 1;
            }
        }
        popup.transform.parent = parent;
        popup.transform.localScale = Vector3.one;
        if (center)
        {
            popup.transform.localPosition = Vector3.zero;
        }
        popup.SetActive(true);
        mPopups.Remove(popup);
        mPopups.Add(popup);
    }

    public static void RemovePopup(GameObject popup, bool destroy = true)
    {
        mPopups.Remove(popup);
        if (destroy)
        {
            Object.Destroy(popup);
        }
        else
        {
            popup.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every popup, as when going back to the login screen.
    /// </summary>
    public static void Clear()
    {
        foreach (GameObject go in mPopups)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        mPopups.Clear();
    }
}
