namespace AppDLL
{
    /// <summary>
    /// The faction warehouse.
    /// </summary>
    public class ArmyWarehouse : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
    }
}
