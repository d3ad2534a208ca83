/*
 * Shows the hall's level as "LV." plus teachInfo.lv (level 3 gives "LV.3") when the data is a
 * FamilyHallValue with teach info; otherwise the label keeps its text.
 */
namespace AppDLL
{
    /// <summary>
    /// The faction hall (building 200001): its level.
    /// </summary>
    public class ArmyHallWin : UIScriptBehaviour
    {
        public EventHandler CloseHandler;

        protected override void CommitData()
        {
            FamilyHallValue val = mData as FamilyHallValue;
            if (val != null && val.teachInfo != null)
            {
                UnityHelper.GetLabel(transform, "LvLabel").text = "LV." + val.teachInfo.lv;
            }
        }
    }
}
