namespace AppDLL
{
    /// <summary>
    /// The player's faction: its name, level, declaration and notice, its buildings (200001..200005,
    /// each raised with its FamilyTeachInfoValue) and the buttons of the faction's other windows.
    /// </summary>
    public class ArmyGroupMainWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;

        protected override void Start()
        {
            foreach (string name in new string[] { "Manage", "Member", "Chat", "Dynamic", "Open_family_list" })
            {
                EventDelegate.Add(UnityHelper.GetButton(transform, name).onClick, () => eventHandler(name));
            }
            for (int id = 200001; id <= 200005; id++)
            {
                int build = id;
                EventDelegate.Add(UnityHelper.GetButton(transform, "Build/" + id).onClick, () => OpenBuildID(build));
            }
            EventDelegate.Add(UnityHelper.GetButton(transform, "Notice").onClick, OnNotice);
            base.Start();
        }

        protected override void CommitData()
        {
            FamilyMainValue val = mData as FamilyMainValue;
            if (val != null)
            {
                UnityHelper.GetLabel(transform, "Name").text = val.familyInfo.name;
                UnityHelper.GetLabel(transform, "Level").text = "LV." + val.familyInfo.level;
                UnityHelper.GetLabel(transform, "Desc").text = val.familyInfo.desc;
                UnityHelper.GetLabel(transform, "Notice/Label").text = val.familyInfo.inner_desc;
            }
        }

        public void OpenBuildID(int id)
        {
            FamilyMainValue val = mData as FamilyMainValue;
            eventHandler(id.ToString(), val == null ? null : val.build.Find(b => b.id == id));
        }

        private void OnNotice()
        {
            FamilyMainValue val = mData as FamilyMainValue;
            ModifyManifestoPopup.Show(new ModifyMainifestoValue { text = val.familyInfo.inner_desc, title = "Notice", type = 1 }, data => eventHandler("Update_inner_desc", data));
        }
    }
}
