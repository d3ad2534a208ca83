using UnityEngine;

/// <summary>
/// A screen part that keeps its own data and commits it: after Start, and at once on InvalidNow.
/// </summary>
public class UIAutoCommitBehaviour : MonoBehaviour
{
    protected bool mIsStart;

    protected virtual void Start()
    {
        mIsStart = true;
        CommitData();
    }

    protected virtual void CommitData()
    {
    }

    /// <summary>
    /// Commits now once started; before Start, Start commits.
    /// </summary>
    public void InvalidNow()
    {
        if (mIsStart)
        {
            CommitData();
        }
    }
}
