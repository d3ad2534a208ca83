/// <summary>
/// The Fate screen's model; the new-player guide waits on its notifications.
/// </summary>
public class FateModel : Model
{
}
