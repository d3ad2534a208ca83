/// <summary>
/// The backdrop of the battle screen; Change draws another scene's backdrop.
/// </summary>
public class BattleSceneController : BattleTeamSceneController
{
    public void Change(string name)
    {
        BattleSceneValue value = new BattleSceneValue();
        value.name = name;
        value.music = "fight_bg1";
        Data = value;
    }
}
