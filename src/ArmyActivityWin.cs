namespace AppDLL
{
    /// <summary>
    /// The faction activities (building 200005): "DragonBossBattle" raises "Click_activity_button"
    /// with the module it opens.
    /// </summary>
    public class ArmyActivityWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
        public EventHandler CloseHandler;

        protected override void Start()
        {
            EventDelegate.Add(UnityHelper.GetButton(transform, "DragonBossBattle").onClick, OnDragonBoss);
            base.Start();
        }

        private void OnDragonBoss()
        {
            MoreActivityBtnValue val = new MoreActivityBtnValue();
            val.moduleName = "DragonBossBattle";
            eventHandler("Click_activity_button", val);
        }
    }
}
