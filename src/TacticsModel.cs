/// <summary>
/// The Tactics screen's model; the new-player guide waits on its notifications.
/// </summary>
public class TacticsModel : Model
{
}
