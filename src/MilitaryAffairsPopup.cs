using System.Collections;

namespace AppDLL
{
    /// <summary>
    /// The actions on a faction member: a ManagementPopup whose buttons hand on the member too.
    /// </summary>
    public class MilitaryAffairsPopup : ManagementPopup
    {
        public static void Show(ArrayList list, FamilyMemberInfoValue member, TypeEventHandler callback)
        {
            Open("MilitaryAffairsPopup", list, member, callback);
        }
    }
}
