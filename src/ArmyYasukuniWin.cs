namespace AppDLL
{
    /// <summary>
    /// The faction temple (building 200002): "Worship1".."Worship3" raise "Call_on_temple" with
    /// their number; once worshipped, the buttons are off.
    /// </summary>
    public class ArmyYasukuniWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
        public EventHandler CloseHandler;

        protected override void Start()
        {
            for (int i = 1; i <= 3; i++)
            {
                EventDelegate.Add(UnityHelper.GetButton(transform, "Worship" + i).onClick, OnWorship);
            }
            base.Start();
        }

        private void OnWorship()
        {
            eventHandler("Call_on_temple", int.Parse(UIButton.current.name.Substring(7)));
        }

        public void OverTemple()
        {
            for (int i = 1; i <= 3; i++)
            {
                UnityHelper.GetButton(transform, "Worship" + i).isEnabled = false;
            }
        }
    }
}
