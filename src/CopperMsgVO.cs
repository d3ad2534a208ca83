/// <summary>
/// A theft from the player's trees and when it happened.
/// </summary>
public class CopperMsgVO
{
    public string message;
    public string time_str;
}
