using System.Reflection;
using WP.Plugins;

/// <summary>
/// A screen part driven by Data: CommitData runs after Start and again whenever Data is set after
/// that. onTrigger hands the part's events to its owner.
/// </summary>
public class UIScriptBehaviour : UIAutoCommitBehaviour
{
    public TypeEventHandler onTrigger;

    protected object mData;

    public object Data
    {
        get { return mData; }
        set
        {
            mData = value;
            InvalidNow();
        }
    }

    /// <summary>
    /// Runs a method of this script by name, public or not, as the script's owner cannot see its type.
    /// </summary>
    public void Call(string method, object arg = null)
    {
        MethodInfo info = Helper.GetMethod(GetType(), method);
        info.Invoke(this, info.GetParameters().Length == 0 ? null : new object[] { arg });
    }
}
