// Replacement for NGUI (global namespace): layout and scrolling (UIGrid, UIScrollView, SpringPanel, UICenterOnChild).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public OnReposition onReposition;

    private bool mReposition;

    // Asks for a Reposition on the next frame.
    public bool repositionNow
    {
        get { return mReposition; }
        set { mReposition = mReposition || value; }
    }

    protected void Start()
    {
        Reposition();
    }

    protected void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
    }

    // Lays the active children out in one line of cells, from the pivot.
    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        float px;
        float py;
        NGUIMath.GetPivotOffset(pivot, out px, out py);
        // Unlike NGUI's UIGrid, which can also stack in columns and wrap after maxPerLine,
        // children always form one row at y 0 here; cellHeight and the pivot's y are not used.
        float shiftX = px * System.Math.Max(children.Count - 1, 0) * cellWidth;
        for (int i = 0; i < children.Count; i++)
        {
            children[i].localPosition = new Vector3(cellWidth * i - shiftX, 0f, children[i].localPosition.z);
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    private Vector3 mMoved = Vector3.zero;

    // Moves the content and shifts the panel's clip the other way, so the view stays in place.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            panel.clipOffset = new Vector2(offset.x - relative.x, offset.y - relative.y);
        }
        mMoved = mMoved + relative;
    }

    // Undoes every MoveRelative, back to the first item.
    public void ResetPosition()
    {
        // Only MoveRelative offsets are undone, not moves made by SpringPanel, whereas NGUI's
        // ResetPosition places the content from its bounds and contentPivot.
        MoveRelative(mMoved * -1f);
        mMoved = Vector3.zero;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    protected void Start()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
    }
}

// Springs a panel to target and keeps its clip where it was on screen.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    protected void Update()
    {
        float delta = System.Math.Min(Time.deltaTime, 1f);
        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * (1f - (float)System.Math.Exp(-strength * delta));
        bool done = (target - after).magnitude < 0.1f;
        if (done)
        {
            after = target;
        }
        transform.localPosition = after;
        UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            panel.clipOffset = new Vector2(offset.x - (after.x - before.x), offset.y - (after.y - before.y));
        }
        if (done)
        {
            enabled = false;
            OnFinished finished = onFinished;
            if (finished != null)
            {
                finished();
            }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.Find<SpringPanel>(go);
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

// Springs the panel above so that the child nearest to the clip centre sits in the centre.
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    public SpringPanel.OnFinished onFinished;

    private GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    protected void Start()
    {
        Recenter();
    }

    public void Recenter()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return;
        }
        Transform closest = null;
        float best = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf && Offset(panel, child).magnitude < best)
            {
                best = Offset(panel, child).magnitude;
                closest = child;
            }
        }
        if (closest != null)
        {
            CenterOn(closest);
        }
    }

    // Springs the panel above so that target sits in the centre of its clip.
    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return;
        }
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - Offset(panel, target), springStrength).onFinished = onFinished;
        if (onCenter != null)
        {
            onCenter(mCenteredObject);
        }
    }

    private static Vector3 Offset(UIPanel panel, Transform child)
    {
        Vector3 local = panel.transform.InverseTransformPoint(child.position);
        Vector4 clip = panel.baseClipRegion;
        return new Vector3(local.x - clip.x - panel.clipOffset.x, local.y - clip.y - panel.clipOffset.y, 0f);
    }
}
