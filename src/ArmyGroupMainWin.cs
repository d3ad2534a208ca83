/*
 * Shows the player's own faction: its name, level, declaration and inner notice, taken from a
 * FamilyMainValue, and it turns every button press into an eventHandler call. Plain buttons raise
 * their own GameObject name. Building buttons raise their id through OpenBuildID, together with
 * that building's data. The notice button opens an edit popup, and the popup's result is raised as
 * Update_inner_desc.
 */
namespace AppDLL
{
    // The player's faction: its name, level, declaration and notice, its buildings "Build/<id>" (raised
    // with their FamilyTeachInfoValue) and the buttons of the faction's other windows.
    public class ArmyGroupMainWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;

        protected override void Start()
        {
            // The event OnButton raises is each button's GameObject name, so renaming a button in
            // the prefab changes the event it raises.
            string[] names = new string[] { "Manage", "Member", "Chat", "Dynamic", "Open_family_list" };
            for (int i = 0; i < names.Length; i++)
            {
                EventDelegate.Add(UnityHelper.GetButton(transform, names[i]).onClick, OnButton);
            }
            // Building buttons sit under Build and are named by their ids 200001..200005; OnBuild
            // parses that name back into a number.
            for (int id = 200001; id <= 200005; id++)
            {
                EventDelegate.Add(UnityHelper.GetButton(transform, "Build/" + id).onClick, OnBuild);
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

        /// <summary>
        /// Raises the id as text together with the matching build entry, so id 200003 raises
        /// "200003". With no data or no match the entry is null, and if ids repeat the last match
        /// wins.
        /// </summary>
        public void OpenBuildID(int id)
        {
            FamilyMainValue val = mData as FamilyMainValue;
            FamilyTeachInfoValue build = null;
            if (val != null)
            {
                foreach (FamilyTeachInfoValue b in val.build)
                {
                    if (b.id == id)
                    {
                        build = b;
                    }
                }
            }
            eventHandler(id.ToString(), build);
        }

        private void OnButton()
        {
            eventHandler(UIButton.current.name, null);
        }

        private void OnBuild()
        {
            // int.Parse needs the button name to be all digits, which the Build children's names
            // are.
            OpenBuildID(int.Parse(UIButton.current.name));
        }

        private void OnNotice()
        {
            FamilyMainValue val = mData as FamilyMainValue;
            ModifyMainifestoValue notice = new ModifyMainifestoValue();
            notice.text = val.familyInfo.inner_desc;
            notice.title = "Notice";
            notice.type = 1;
            ModifyManifestoPopup.Show(notice, OnNoticeChanged);
        }

        private void OnNoticeChanged(object data)
        {
            eventHandler("Update_inner_desc", data);
        }
    }
}
