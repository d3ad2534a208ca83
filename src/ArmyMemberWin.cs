namespace AppDLL
{
    /// <summary>
    /// The faction's members (Data 1) or the players applying to join (Data 2), as
    /// "FamilyMemberItemRenderer" rows; a tapped member is raised as "Click_military_affairs".
    /// </summary>
    public class ArmyMemberWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
        public EventHandler CloseHandler;

        protected override void CommitData()
        {
            if (mData == null)
            {
                return;
            }
            UIListContent list = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
            list.ItemRenderer = AssetManager.LoadAtModule("FamilyMemberItemRenderer", "ArmyGroup");
            list.eventHandler = eventHandler;
            ArmyGroupModel model = ModelManager.GetModel<ArmyGroupModel>();
            list.DataProvider = (mData as int?) == 2 ? model.ApplyList : new ListCollection(model.MyFamilyData.members);
        }

        public void ShowTabFlag(int count)
        {
            UILabel flag = UnityHelper.GetLabel(transform, "Tabs/Apply/Flag");
            flag.text = count.ToString();
            flag.gameObject.SetActive(count > 0);
        }
    }
}
