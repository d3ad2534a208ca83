/// <summary>
/// Socket module numbers.
/// </summary>
public enum MessageType
{
    FUBEN_MODEL = 4,
}
