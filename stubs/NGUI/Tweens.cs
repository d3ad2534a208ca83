// Replacement for NGUI (global namespace): the tweens (UITweener and TweenPosition/Scale/Alpha/Width/Height/Rotation).
using System.Collections.Generic;
using UnityEngine;

// Moves tweenFactor from 0 to 1 over duration seconds (after delay), one step each Update.
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mWait;
    private float mFactor;
    private float mDirection = 1f;

    protected void Update()
    {
        // Scaled time is always used, so a time scale of 0 stops the tween; NGUI's tweener ignores
        // the time scale by default.
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= delta;
            return;
        }
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= (float)System.Math.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            float over = mFactor > 1f ? mFactor - 1f : -mFactor;
            over -= (float)System.Math.Floor(over);
            mFactor = mFactor > 1f ? 1f - over : over;
            mDirection = -mDirection;
        }
        if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = System.Math.Clamp(mFactor, 0f, 1f);
            Sample(mFactor, true);
            enabled = false;
            // UITweener.current is not set while onFinished runs, unlike NGUI.
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float f = System.Math.Clamp(factor, 0f, 1f);
        const float halfPi = (float)(System.Math.PI / 2);
        const float twoPi = (float)(System.Math.PI * 2);
        if (method == Method.EaseIn)
        {
            f = 1f - (float)System.Math.Sin(halfPi * (1f - f));
        }
        else if (method == Method.EaseOut)
        {
            f = (float)System.Math.Sin(halfPi * f);
        }
        else if (method == Method.EaseInOut)
        {
            f -= (float)System.Math.Sin(twoPi * f) / twoPi;
        }
        // Unlike NGUI, no animationCurve is applied to the eased factor and there are no bounce
        // methods.
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    // Gets or adds the tween on go and starts it forward, once, from the beginning.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.Find<T>(go);
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        UITweener tween = comp;
        tween.mStarted = false;
        tween.mFactor = 0f;
        tween.mDirection = 1f;
        tween.duration = duration;
        tween.style = Style.Once;
        tween.enabled = true;
        return comp;
    }

    // A zero duration jumps to the end at once, without onFinished, as in NGUI.
    protected void FinishNowIfInstant(float duration)
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }

    protected static Vector3 Lerp(Vector3 from, Vector3 to, float f)
    {
        return from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishNowIfInstant(duration);
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.FinishNowIfInstant(duration);
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 euler = Lerp(from, to, factor);
        transform.localRotation = Quaternion.Euler(euler.x, euler.y, euler.z);
    }
}

// Fades the UIRect (widget or panel) on the object, or else the first one below it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = FindRect();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = FindRect();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    private UIRect FindRect()
    {
        UIRect rect = NGUITools.Find<UIRect>(gameObject);
        if (rect == null)
        {
            UIRect[] rects = GetComponentsInChildren<UIRect>();
            rect = rects.Length > 0 ? rects[0] : null;
        }
        return rect;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishNowIfInstant(duration);
        return comp;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = NGUITools.Find<UIWidget>(gameObject);
        if (widget != null)
        {
            widget.width = (int)System.Math.Round(from + (to - from) * factor);
        }
    }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        comp.FinishNowIfInstant(duration);
        return comp;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = NGUITools.Find<UIWidget>(gameObject);
        if (widget != null)
        {
            widget.height = (int)System.Math.Round(from + (to - from) * factor);
        }
    }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        comp.FinishNowIfInstant(duration);
        return comp;
    }
}
