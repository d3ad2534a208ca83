/*
 * Each typed getter passes its work to Get<T>, and each GameObject overload hands its transform to
 * the Component one, so the lookup rule sits in Get<T> and GetObject alone. A missing child and a
 * child without the component both give null, so callers must check before using the result.
 */
using UnityEngine;

/// <summary>
/// Finds a child by path ("A/B") under a component's or a GameObject's transform and gets one of
/// its components; null when the child is missing.
/// </summary>
public static class UnityHelper
{
    /// <summary>
    /// This is an extension method, so a component can call transform.Get&lt;UILabel&gt;("A/B");
    /// Transform.Find searches only below parent's transform, not the whole scene.
    /// </summary>
    public static T Get<T>(this Component parent, string path) where T : Component
    {
        Transform child = parent.transform.Find(path);
        return child != null ? child.GetComponent<T>() : null;
    }

    public static T Get<T>(GameObject parent, string path) where T : Component
    {
        return Get<T>(parent.transform, path);
    }

    public static GameObject GetObject(Component parent, string path)
    {
        Transform child = parent.transform.Find(path);
        return child != null ? child.gameObject : null;
    }

    public static GameObject GetObject(GameObject parent, string path)
    {
        return GetObject(parent.transform, path);
    }

    public static UILabel GetLabel(Component parent, string path)
    {
        return Get<UILabel>(parent, path);
    }

    public static UILabel GetLabel(GameObject parent, string path)
    {
        return Get<UILabel>(parent.transform, path);
    }

    public static UISprite GetSprite(Component parent, string path)
    {
        return Get<UISprite>(parent, path);
    }

    public static UISprite GetSprite(GameObject parent, string path)
    {
        return Get<UISprite>(parent.transform, path);
    }

    public static UIButton GetButton(Component parent, string path)
    {
        return Get<UIButton>(parent, path);
    }

    public static UIButton GetButton(GameObject parent, string path)
    {
        return Get<UIButton>(parent.transform, path);
    }
}
