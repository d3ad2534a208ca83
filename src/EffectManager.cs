/*
 * Builds a frame animation on a new child of parent. The child carries a UISprite that draws from
 * the named effect atlas and a UIAnimation given the frame prefix, and that UIAnimation is
 * returned so the caller can drive it.
 */
using UnityEngine;

/// <summary>
/// Makes frame animations of the UI effect atlases ("UIEffects/Name") under a parent.
/// </summary>
public static class EffectManager
{
    public static UIAnimation Show(string atlasName, string prefix, Transform parent)
    {
        return Show(atlasName, prefix, 0, parent);
    }

    public static UIAnimation Show(string atlasName, string prefix, int depth, Transform parent)
    {
        GameObject go = NGUITools.AddChild(parent.gameObject);
        // The child is named after the atlas, so several effects from one atlas share a name.
        go.name = atlasName;
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.atlas = AssetManager.Load<UIAtlas>(AssetURI.GetUIEffectsPath(atlasName));
        sprite.depth = depth;
        UIAnimation animation = go.AddComponent<UIAnimation>();
        animation.namePrefix = prefix;
        return animation;
    }
}
