using UnityEngine;

/// <summary>
/// One row of a list: shows Data in CommitData and hands its events to eventHandler. CommitData
/// runs after Start and again whenever Data is set after that; onValidate follows each commit.
/// </summary>
public class UIItemRenderer : MonoBehaviour
{
    public TypeEventHandler eventHandler;
    public VoidEventHandler onValidate;

    // The list that made this row.
    public UIListBase owner;

    protected object mData;
    protected bool mIsStart;

    public object Data
    {
        get { return mData; }
        set
        {
            mData = value;
            Validate();
        }
    }

    protected virtual void Start()
    {
        mIsStart = true;
        Validate();
    }

    protected virtual void CommitData()
    {
    }

    public void InvalidNow()
    {
        Validate();
    }

    /// <summary>
    /// Commits Data and calls onValidate, once the row has started.
    /// </summary>
    protected void Validate()
    {
        if (!mIsStart)
        {
            return;
        }
        CommitData();
        if (onValidate != null)
        {
            onValidate();
        }
    }
}

/// <summary>
/// A row whose height follows its content: after it commits, its list lays the rows out again
/// with the row's own widget height.
/// </summary>
public class UIAdaptiveItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        if (owner != null)
        {
            owner.Reposition();
        }
    }
}
