/*
 * Plays a sprite-frame animation from Update. The frame list is built lazily from the atlas sprite
 * names that start with namePrefix. Each elapsed 1/framerate step advances one frame and raises
 * any callbacks added with AddEvent for that frame. At the last frame it wraps when loop is set;
 * otherwise Finish stops it, calls onFinished and may destroy the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A frame animation on its UISprite: the atlas sprites named namePrefix..., in name order; at the
/// end it loops, or stops and calls onFinished (removing its object with destroyOnFinish).
/// </summary>
public class UIAnimation : MonoBehaviour
{
    public string namePrefix = "";
    public int framerate = 30;
    public bool loop;
    public bool destroyOnFinish;
    public EventDelegate.Callback onFinished;

    private readonly List<string> mFrames = new List<string>();
    private readonly Dictionary<int, VoidEventHandler> mEvents = new Dictionary<int, VoidEventHandler>();
    private UISprite mSprite;
    private bool mPlaying = true;
    private bool mBuilt;
    private int mFrame;
    private float mTime;

    private UISprite Sprite
    {
        get
        {
            if (mSprite == null)
            {
                UISprite[] sprites = GetComponents<UISprite>();
                mSprite = sprites.Length > 0 ? sprites[0] : gameObject.AddComponent<UISprite>();
            }
            return mSprite;
        }
    }

    public int depth
    {
        set { Sprite.depth = value; }
    }

    public int width
    {
        set { Sprite.width = value; }
    }

    public int height
    {
        set { Sprite.height = value; }
    }

    public int CurrentFrame
    {
        get { return mFrame; }
        set
        {
            mFrame = value;
            ShowFrame();
        }
    }

    public void AddEvent(int frame, VoidEventHandler callback)
    {
        VoidEventHandler old;
        mEvents.TryGetValue(frame, out old);
        mEvents[frame] = old + callback;
    }

    public void RebuildSpriteList()
    {
        mBuilt = true;
        mFrames.Clear();
        if (Sprite.atlas != null)
        {
            foreach (string name in Sprite.atlas.spriteNames)
            {
                if (name.StartsWith(namePrefix, StringComparison.Ordinal))
                {
                    mFrames.Add(name);
                }
            }
        }
        // Ordinal sort puts "run_10" before "run_2", so frame names need equal-width numbers to
        // play in order.
        mFrames.Sort(StringComparer.Ordinal);
    }

    public void Play()
    {
        // After Finish, mFrame sits on the last index, so Play rewinds first. With no frames the
        // bound is -1, so a stopped animation always rewinds.
        if (!mPlaying && mFrame >= mFrames.Count - 1)
        {
            ResetToBeginning();
        }
        mPlaying = true;
    }

    public void ResetToBeginning()
    {
        mFrame = 0;
        mTime = 0f;
        mPlaying = true;
        ShowFrame();
    }

    private void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        if (!mBuilt)
        {
            // Built on the first playing Update, so namePrefix and the atlas can be set after
            // AddComponent; later changes need RebuildSpriteList.
            RebuildSpriteList();
            ShowFrame();
        }
        mTime += Time.deltaTime;
        // A framerate of 0 or less counts as 1 frame per second. At 30 the step is about 0.033 s,
        // so a 0.1 s hitch advances three frames in one Update, each raising its events.
        float step = 1f / Mathf.Max(framerate, 1);
        while (mPlaying && mTime >= step)
        {
            mTime -= step;
            if (mFrame + 1 < mFrames.Count)
            {
                mFrame++;
                ShowFrame();
                VoidEventHandler callback;
                // Events fire only when a frame is reached by stepping forward, so frame 0 raises
                // none, not even on a loop's wrap.
                if (mEvents.TryGetValue(mFrame, out callback))
                {
                    callback();
                }
            }
            else if (loop && mFrames.Count > 0)
            {
                mFrame = 0;
                ShowFrame();
            }
            else
            {
                // Without frames (missing art) the frames that events wait for pass at once.
                if (mFrames.Count == 0)
                {
                    // Keys are sorted so the callbacks run in frame order. A looping animation
                    // without frames also ends up here and finishes.
                    List<int> frames = new List<int>(mEvents.Keys);
                    frames.Sort();
                    foreach (int frame in frames)
                    {
                        mEvents[frame]();
                    }
                }
                Finish();
            }
        }
    }

    private void ShowFrame()
    {
        if (mFrame >= 0 && mFrame < mFrames.Count)
        {
            Sprite.spriteName = mFrames[mFrame];
        }
    }

    private void Finish()
    {
        // Clearing mPlaying first also ends the while loop in Update. onFinished runs before
        // Destroy takes effect at the end of the frame.
        mPlaying = false;
        if (onFinished != null)
        {
            onFinished();
        }
        if (destroyOnFinish)
        {
            Destroy(gameObject);
        }
    }
}
