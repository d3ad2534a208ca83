using UnityEngine;

/// <summary>
/// A screen part that keeps its own data and commits it: after Start, at once on InvalidNow, or
/// in the next Update after Invalidate.
/// </summary>
public class UIAutoCommitBehaviour : MonoBehaviour
{
    // The close details of a confirm window: YES for confirm, NO for cancel or close.
    protected const uint YES = (uint)CloseAlertType.OK;
    protected const uint NO = (uint)CloseAlertType.CANCLE;

    protected bool mIsStart;
    private bool mInvalid;

    protected virtual void Start()
    {
        mIsStart = true;
        mInvalid = false;
        CommitData();
    }

    private void Update()
    {
        if (mInvalid)
        {
            mInvalid = false;
            CommitData();
        }
    }

    protected virtual void CommitData()
    {
    }

    public void Invalidate()
    {
        mInvalid = true;
    }

    /// <summary>
    /// Commits now once started; before Start, Start commits.
    /// </summary>
    public void InvalidNow()
    {
        if (mIsStart)
        {
            mInvalid = false;
            CommitData();
        }
    }
}
