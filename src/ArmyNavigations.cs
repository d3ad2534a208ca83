using UnityEngine;

namespace AppDLL
{
    /// <summary>
    /// The faction screen's frame: shows one window at a time (or an activity module), the
    /// "Return" button and the badge of pending applications ("Flag").
    /// </summary>
    public class ArmyNavigations : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;

        protected override void Start()
        {
            EventDelegate.Add(UnityHelper.GetButton(transform, "Return").onClick, OnReturn);
            base.Start();
        }

        private void OnReturn()
        {
            eventHandler("Return", null);
        }

        // typeIndex picks the tab of the member window (1 members, 2 applications).
        public void OnShow(MonoBehaviour win, int typeIndex = 0)
        {
            win.gameObject.SetActive(true);
            if (win is ArmyMemberWin)
            {
                ((ArmyMemberWin)win).Data = typeIndex;
            }
        }

        public GameObject OnShow(string moduleName, Transform parent)
        {
            return ModuleManager.Show(moduleName, parent, false);
        }

        public void OnUpdateFlag(int count)
        {
            UILabel flag = UnityHelper.GetLabel(transform, "Flag");
            flag.text = count.ToString();
            flag.gameObject.SetActive(count > 0);
        }
    }
}
