/// <summary>
/// Buttons of an Alert, as flags: 1 is OK only, 3 is OK and Cancel, 15 all four.
/// </summary>
public static class AlertType
{
    public const uint OK = 1;
    public const uint CANCEL = 2;
    public const uint YES = 4;
    public const uint NO = 8;
}

/// <summary>
/// The button an Alert closed with, handed to its CloseEventHandler. CANCLE is also passed as an
/// alert type for a confirm-or-cancel question, so its value is OK | CANCEL.
/// </summary>
public enum CloseAlertType
{
    OK = 1,
    CANCLE = 3,
}
