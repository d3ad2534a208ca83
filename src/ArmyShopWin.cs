namespace AppDLL
{
    /// <summary>
    /// The faction shop (building 200004): the tabs "Tabs/Fine" and "Tabs/Common" ask for their
    /// goods; the shop keeps no timer of its own.
    /// </summary>
    public class ArmyShopWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
        public EventHandler CloseHandler;

        protected override void Start()
        {
            EventDelegate.Add(UnityHelper.GetButton(transform, "Tabs/Fine").onClick, () => eventHandler("Open_store_fine"));
            EventDelegate.Add(UnityHelper.GetButton(transform, "Tabs/Common").onClick, () => eventHandler("Open_store_common"));
            base.Start();
        }

        public void CloseTimer()
        {
        }
    }
}
