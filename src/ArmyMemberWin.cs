/*
 * Fills one list from ArmyGroupModel according to the integer Data, which ArmyNavigations.OnShow
 * sets to the tab index. With 2 it lists ApplyList, and a tapped applicant goes through a confirm
 * alert before ArmyGroupModel accepts it. With any other number it lists MyFamilyData.members and
 * passes taps to the outside eventHandler. The applicant is held in a field between the tap and
 * the alert's answer.
 */
namespace AppDLL
{
    // The faction's members (Data 1; a tap raises "Click_military_affairs") or the players applying
    // to join (Data 2; a tap asks to accept one), as "FamilyMemberItemRenderer" rows.
    public class ArmyMemberWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
        public EventHandler CloseHandler;

        /// <summary>
        /// Set on each tap and read by OnAccept, so a second tap before answering replaces the
        /// first applicant.
        /// </summary>
        private FamilyMemberInfoValue mApplicant;

        protected override void CommitData()
        {
            if (mData == null)
            {
                return;
            }
            UIListContent list = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
            list.ItemRenderer = AssetManager.LoadAtModule("FamilyMemberItemRenderer", "ArmyGroup");
            ArmyGroupModel model = ModelManager.GetModel<ArmyGroupModel>();
            // Unboxes Data as an int: 2 is the applications tab, and 0 or 1 fall through to the
            // members list.
            if ((int)mData == 2)
            {
                list.eventHandler = OnApplicant;
                list.DataProvider = model.ApplyList;
            }
            else
            {
                list.eventHandler = eventHandler;
                list.DataProvider = new ListCollection(model.MyFamilyData.members);
            }
        }

        public void ShowTabFlag(int count)
        {
            UILabel flag = UnityHelper.GetLabel(transform, "Tabs/Apply/Flag");
            flag.text = count.ToString();
            // The badge hides at zero or below: 3 shows "3", 0 hides it.
            flag.gameObject.SetActive(count > 0);
        }

        private void OnApplicant(string type, object data)
        {
            mApplicant = (FamilyMemberInfoValue)data;
            Alert.Show("Accept " + mApplicant.nickname + " into the faction?", string.Empty, 15, null, OnAccept);
        }

        private void OnAccept(uint type)
        {
            // Only answer 1 from the alert accepts; any other answer does nothing.
            if (type == 1)
            {
                ModelManager.GetModel<ArmyGroupModel>().OnAcceptApply(mApplicant.user_id);
            }
        }
    }
}
