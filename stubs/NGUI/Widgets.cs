// Replacement for NGUI (global namespace): the widgets (UIRect, UIWidget, sprites, labels, textures, panels, roots).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Center = 4 }

    private Color mColor = Color.white;
    private int mWidth = 100;
    private int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth { get; set; }

    public int width
    {
        get { return mWidth; }
        set { mWidth = System.Math.Max(value, 2); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = System.Math.Max(value, 2); }
    }

    // Snaps the widget to whole pixels and removes any scaling, as NGUI does.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Round(pos.x), Round(pos.y), Round(pos.z));
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, 1f);
    }

    private static float Round(float f)
    {
        return (float)System.Math.Round(f);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced }

    public Type type { get; set; } = Type.Simple;
}

/// <summary>
/// NGUI's UISprite overrides MakePixelPerfect to take its size from the sprite. This stub keeps the
/// widget version, which only rounds the position and resets the scale.
/// </summary>
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }

    public string spriteName { get; set; }
}

// A texture the layout would give is missing art here: a blank one.
public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; } = new Texture();
}

public class UILabel : UIWidget
{
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value != null ? value : ""; }
    }

    public int fontSize { get; set; } = 16;

    public Color gradientTop { get; set; } = Color.white;

    public Color gradientBottom { get; set; } = new Color(0.7f, 0.7f, 0.7f);
}

// Holds the names of the sprites the atlas contains.
public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
}

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = System.Math.Clamp(value, 0f, 1f); }
    }

    public int depth { get; set; }

    public Vector2 clipOffset { get; set; }

    // x, y: centre of the clip area; z, w: its width and height.
    public Vector4 baseClipRegion { get; set; } = new Vector4(0f, 0f, 300f, 200f);

    /// <summary>
    /// This is always the clip region's height. NGUI's UIPanel gives the screen height when the
    /// panel does not clip.
    /// </summary>
    public float height
    {
        get { return baseClipRegion.w; }
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }
}

public class UIWidgetContainer : MonoBehaviour
{
}

// Plays the atlas sprites whose names start with namePrefix, in name order.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;

    private string mPrefix = "";
    private List<string> mFrames = new List<string>();
    private bool mActive = true;
    private float mDelta;
    private int mIndex;

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix == value)
            {
                return;
            }
            mPrefix = value;
            RebuildSpriteList();
        }
    }

    public void Play()
    {
        mActive = true;
    }

    public void Pause()
    {
        mActive = false;
    }

    protected void Start()
    {
        RebuildSpriteList();
    }

    protected void Update()
    {
        UISprite sprite = NGUITools.Find<UISprite>(gameObject);
        if (!mActive || sprite == null || mFrames.Count < 2 || framesPerSecond <= 0)
        {
            return;
        }
        float rate = 1f / framesPerSecond;
        mDelta += Time.deltaTime;
        // This loop catches up several frames in one Update and always wraps to the first. NGUI's
        // UISpriteAnimation advances at most one frame per Update and stops at the end when loop
        // is off.
        while (mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mFrames.Count)
            {
                mIndex = 0;
            }
            sprite.spriteName = mFrames[mIndex];
        }
    }

    private void RebuildSpriteList()
    {
        mFrames.Clear();
        mIndex = 0;
        UISprite sprite = NGUITools.Find<UISprite>(gameObject);
        if (sprite == null || sprite.atlas == null)
        {
            return;
        }
        foreach (string name in sprite.atlas.spriteNames)
        {
            if (string.IsNullOrEmpty(mPrefix) || name.StartsWith(mPrefix))
            {
                mFrames.Add(name);
            }
        }
        mFrames.Sort(string.CompareOrdinal);
        if (mFrames.Count > 0)
        {
            sprite.spriteName = mFrames[0];
        }
    }
}
