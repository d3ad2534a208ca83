/// <summary>
/// The Sign screen's model; the new-player guide waits on its notifications.
/// </summary>
public class SignModel : Model
{
}
