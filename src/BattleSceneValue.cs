/// <summary>
/// Backdrop of a team battle scene (atlas name) and its music.
/// </summary>
public class BattleSceneValue
{
    public string name;
    public string music;
}
