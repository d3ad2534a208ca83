/// <summary>
/// The Genuine screen's model; the new-player guide waits on its notifications.
/// </summary>
public class GenuineModel : Model
{
}
