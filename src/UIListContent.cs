using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows for a ListCollection: a renderer per item named after the prefab and its index, following
/// every change of the collection, laid out top-down itemSize apart.
/// </summary>
public abstract class UIListBase : MonoBehaviour
{
    public int itemSize = 100;
    // Called each time the rows have been rebuilt or laid out again.
    public VoidEventHandler onValidate;

    protected TypeEventHandler mHandler;
    protected readonly List<UIItemRenderer> mRows = new List<UIItemRenderer>();
    private GameObject mPrefab;
    private ListCollection mProvider;

    public GameObject ItemRenderer
    {
        get { return mPrefab; }
        set
        {
            mPrefab = value;
            Rebuild();
        }
    }

    public ListCollection DataProvider
    {
        get { return mProvider; }
        set
        {
            if (mProvider != null)
            {
                mProvider.Changed -= OnChanged;
            }
            mProvider = value;
            if (mProvider != null)
            {
                mProvider.Changed += OnChanged;
            }
            Rebuild();
        }
    }

    private void OnDestroy()
    {
        if (mProvider != null)
        {
            mProvider.Changed -= OnChanged;
        }
    }

    private void OnChanged(ListChange kind, int index, int count)
    {
        if (kind == ListChange.Add && index == mRows.Count)
        {
            for (int i = index; i < index + count; i++)
            {
                mRows.Add(CreateRow(i));
            }
        }
        else if (kind == ListChange.Remove)
        {
            for (int i = index + count - 1; i >= index; i--)
            {
                RemoveRow(mRows[i]);
                mRows.RemoveAt(i);
            }
            for (int i = index; i < mRows.Count; i++)
            {
                mRows[i].name = mPrefab.name + i;
            }
        }
        else if (kind == ListChange.Update)
        {
            mRows[index].Data = mProvider[index];
        }
        else
        {
            // A reset or an insert in the middle: rows are made again, in order.
            Rebuild();
            return;
        }
        Validate();
    }

    protected void Rebuild()
    {
        foreach (UIItemRenderer row in mRows)
        {
            RemoveRow(row);
        }
        mRows.Clear();
        // Validated once rows are made from data: the guide waits for that to find them.
        if (mPrefab != null && mProvider != null)
        {
            for (int i = 0; i < mProvider.Count; i++)
            {
                mRows.Add(CreateRow(i));
            }
            Validate();
        }
    }

    private UIItemRenderer CreateRow(int index)
    {
        GameObject go = NGUITools.AddChild(gameObject, mPrefab);
        go.name = mPrefab.name + index;
        UIItemRenderer row = go.GetComponent<UIItemRenderer>();
        row.owner = this;
        row.eventHandler = OnRowEvent;
        row.Data = mProvider[index];
        return row;
    }

    private static void RemoveRow(UIItemRenderer row)
    {
        if (row != null)
        {
            row.gameObject.SetActive(false);
            NGUITools.Destroy(row.gameObject);
        }
    }

    private void OnRowEvent(string type, object data)
    {
        if (mHandler != null)
        {
            mHandler(type, data);
        }
    }

    private void Validate()
    {
        Reposition();
        if (onValidate != null)
        {
            onValidate();
        }
    }

    public virtual void Reposition()
    {
        float y = 0f;
        foreach (UIItemRenderer row in mRows)
        {
            row.transform.localPosition = new Vector3(0f, -y, 0f);
            y += RowSize(row);
        }
    }

    protected float RowSize(UIItemRenderer row)
    {
        return row is UIAdaptiveItemRenderer ? row.GetComponent<UIWidget>().height : itemSize;
    }
}

/// <summary>
/// The list of a scroll view. A UIGrid on the same object lays the rows out instead of itemSize.
/// </summary>
public class UIListContent : UIListBase
{
    // How many rows a scroll view shows at once; every item still gets its row.
    public int childrenCount = 6;

    public TypeEventHandler eventHandler
    {
        get { return mHandler; }
        set { mHandler = value; }
    }

    public override void Reposition()
    {
        UIGrid[] grids = GetComponents<UIGrid>();
        if (grids.Length > 0)
        {
            grids[0].Reposition();
        }
        else
        {
            base.Reposition();
        }
    }

    /// <summary>
    /// Scrolls the view that holds the list back to its first row.
    /// </summary>
    public void ResetPosition()
    {
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (view != null)
        {
            view.ResetPosition();
        }
    }

    /// <summary>
    /// The rows slide into place one after the other, from the right (1) or the left (-1).
    /// </summary>
    public void InvalidAnimateNow(int direction)
    {
        ClaerAnimate();
        for (int i = 0; i < mRows.Count; i++)
        {
            Transform t = mRows[i].transform;
            Vector3 to = t.localPosition;
            t.localPosition = to + new Vector3(direction * Config.RealWidth, 0f, 0f);
            TweenPosition tween = TweenPosition.Begin(t.gameObject, 0.3f, to);
            tween.delay = i * 0.05f;
        }
    }

    /// <summary>
    /// Stops the slide-in and puts every row at its place.
    /// </summary>
    public void ClaerAnimate()
    {
        foreach (UIItemRenderer row in mRows)
        {
            foreach (TweenPosition tween in row.GetComponents<TweenPosition>())
            {
                tween.enabled = false;
            }
        }
        Reposition();
    }
}

/// <summary>
/// A list laid out top-down, itemSize apart; its owner hears the rows' events through EventHandler.
/// </summary>
public class UIListLayout : UIListBase
{
    public TypeEventHandler EventHandler
    {
        get { return mHandler; }
        set { mHandler = value; }
    }
}

/// <summary>
/// A list laid out in a grid: columns cells of cellWidth to a line, lines itemSize apart.
/// </summary>
public class UIListLayoutTiled : UIListLayout
{
    public int columns = 4;
    public int cellWidth = 100;

    public override void Reposition()
    {
        for (int i = 0; i < mRows.Count; i++)
        {
            mRows[i].transform.localPosition = new Vector3(i % columns * cellWidth, -(i / columns) * itemSize, 0f);
        }
    }
}
