/// <summary>
/// The Hero screen's model; the new-player guide waits on its notifications.
/// </summary>
public class HeroModel : Model
{
}
