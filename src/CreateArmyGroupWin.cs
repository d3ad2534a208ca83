namespace AppDLL
{
    /// <summary>
    /// The window for creating a faction; Data is what creating one costs.
    /// </summary>
    public class CreateArmyGroupWin : UIScriptBehaviour
    {
    }
}
