// Replacement for NGUI (global namespace): the input controls (buttons, toggles, inputs, bars, listeners, the camera's click).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public Color disabledColor = Color.gray;

    private bool mColorSaved;
    private Color mDefaultColor;

    // Shows the target widget in its normal colour, or in disabledColor.
    protected void ApplyColor(bool isOn)
    {
        UIWidget widget = NGUITools.Find<UIWidget>(gameObject);
        if (widget == null)
        {
            return;
        }
        if (!mColorSaved)
        {
            mDefaultColor = widget.color;
            mColorSaved = true;
        }
        // The colour changes at once, while NGUI's UIButtonColor fades it over its duration with a
        // colour tween.
        widget.color = isOn ? mDefaultColor : disabledColor;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;

    private bool mIsEnabled = true;
    private string mNormalSprite;

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            if (mIsEnabled == value)
            {
                return;
            }
            mIsEnabled = value;
            ApplyColor(value);
            ApplySprite(value);
        }
    }

    // Delivered by UICamera.Click: runs onClick with UIButton.current set.
    public void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    private void ApplySprite(bool isOn)
    {
        UISprite sprite = NGUITools.Find<UISprite>(gameObject);
        if (sprite == null || string.IsNullOrEmpty(disabledSprite))
        {
            return;
        }
        if (!isOn)
        {
            mNormalSprite = sprite.spriteName;
            sprite.spriteName = disabledSprite;
        }
        else if (mNormalSprite != null)
        {
            sprite.spriteName = mNormalSprite;
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;

    private static List<UIToggle> mList = new List<UIToggle>();

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive = true;
    private bool mStarted;

    // Before Start the value is only stored; a grouped toggle that is on cannot be turned off.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value)
            {
                Set(value);
            }
        }
    }

    protected void OnEnable()
    {
        mList.Add(this);
    }

    protected void OnDisable()
    {
        mList.Remove(this);
    }

    // As in NGUI, a toggle with listeners reports its starting state once.
    protected void Start()
    {
        if (mStarted)
        {
            return;
        }
        mStarted = true;
        if (onChange.Count > 0)
        {
            mIsActive = !startsActive;
            Set(startsActive);
        }
        else
        {
            mIsActive = startsActive;
        }
    }

    public void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    private void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        if (group != 0 && state)
        {
            foreach (UIToggle other in mList.ToArray())
            {
                if (other == this || other.group != group)
                {
                    continue;
                }
                if (other.mStarted)
                {
                    other.Set(false);
                }
                else
                {
                    other.startsActive = false;
                }
            }
        }
        // Only the state and onChange change; unlike NGUI, no activeSprite checkmark is faded in
        // or out.
        mIsActive = state;
        // As in NGUI, a change made while another toggle's change runs is not reported.
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string defaultText;

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value != null ? value : "";
            if (mValue == text)
            {
                return;
            }
            mValue = text;
            // Only the text is kept: unlike NGUI, no label shows it and UIInput.current is not set
            // during onChange.
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        // The value is only stored; unlike NGUI, no foreground is resized and no onChange runs.
        set { mValue = System.Math.Clamp(value, 0f, 1f); }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = NGUITools.Find<UIEventListener>(go);
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;
    public static Vector3 lastWorldPosition;

    // Delivers a click on go the way NGUI's camera does: OnClick to every script on the object.
    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        // lastHit is never set and lastWorldPosition is the object's position, whereas NGUI takes
        // both from its raycast hit.
        lastWorldPosition = go.transform.position;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIDragDropItem : MonoBehaviour
{
    private Transform mParent;

    protected void Start()
    {
        mParent = transform.parent;
    }

    // Without a surface that takes it, the item goes back to where it came from.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        // surface is ignored, so the item always returns; NGUI instead reparents it into a
        // UIDragDropContainer on the surface.
        transform.parent = mParent;
        UIGrid grid = mParent != null ? NGUITools.Find<UIGrid>(mParent.gameObject) : null;
        if (grid != null)
        {
            grid.repositionNow = true;
        }
    }
}

public class ExampleDragDropSurface : MonoBehaviour
{
    public bool rotatePlacedObject;
}
