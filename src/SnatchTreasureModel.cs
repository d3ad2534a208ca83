/// <summary>
/// The SnatchTreasure screen's model; the new-player guide waits on its notifications.
/// </summary>
public class SnatchTreasureModel : Model
{
}
