/// <summary>
/// Outcome of a server action: result 1 is success; on failure status tells the kind (0 is FAIL)
/// and msg is the server's text for the player.
/// </summary>
public class ActionResult
{
    public enum Type
    {
        NONE,
        ALERT,
        LABEL,
    }

    public enum ACTION_FAILED
    {
        FAIL = 0,
    }

    public int result;
    public int status;
    public string msg;

    public static bool Check(object result)
    {
        return Check(result, Type.NONE);
    }

    public static bool Check(object result, bool showAlert)
    {
        return Check(result, showAlert ? Type.ALERT : Type.NONE);
    }

    /// <summary>
    /// With label set, a failure shown is shown as a LabelAlert instead of an Alert.
    /// </summary>
    public static bool Check(object result, bool showAlert, bool label)
    {
        return Check(result, showAlert ? (label ? Type.LABEL : Type.ALERT) : Type.NONE);
    }

    /// <summary>
    /// True when result is 1; otherwise the server's message is shown the given way. The argument is
    /// an ActionResult, the server's actionResult, or a reply holding one under "actionResult".
    /// </summary>
    public static bool Check(object result, Type type)
    {
        ActionResult value = From(result);
        if (value.result == 1)
        {
            return true;
        }
        if (!string.IsNullOrEmpty(value.msg))
        {
            if (type == Type.LABEL)
            {
                LabelAlert.Show(value.msg);
            }
            else if (type == Type.ALERT)
            {
                Alert.Show(value.msg);
            }
        }
        return false;
    }

    private static ActionResult From(object result)
    {
        ASObject data = result as ASObject;
        if (data != null && !data.ContainsKey("result") && data.ContainsKey("actionResult"))
        {
            result = data["actionResult"];
        }
        ActionResult value = ObjectHelper.Get<ActionResult>(result);
        if (value == null)
        {
            value = new ActionResult();
        }
        return value;
    }
}
