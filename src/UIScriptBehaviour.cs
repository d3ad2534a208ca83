using System.Reflection;
using UnityEngine;

/// <summary>
/// A screen part driven by Data: CommitData runs after Start and again whenever Data is set after
/// that. onTrigger hands the part's events to its owner.
/// </summary>
public class UIScriptBehaviour : MonoBehaviour
{
    public TypeEventHandler onTrigger;

    protected object mData;
    protected bool mIsStart;

    public object Data
    {
        get { return mData; }
        set
        {
            mData = value;
            InvalidNow();
        }
    }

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

    /// <summary>
    /// Runs a method of this script by name, public or not, as the script's owner cannot see its type.
    /// </summary>
    public void Call(string method, object arg = null)
    {
        MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.Invoke(this, info.GetParameters().Length == 0 ? null : new object[] { arg });
    }
}
