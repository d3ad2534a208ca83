/*
 * Lets the player name and create a faction. Start wires the name field, the cost list and the
 * Create and Close buttons. CommitData fills the cost list from Data, and Create hands the typed
 * name to ArmyGroupModel.OnCreateFamily.
 */
namespace AppDLL
{
    // Creating a faction: its name in "Input", what it costs (Data: the spend_list) in "Cost".
    public class CreateArmyGroupWin : UIScriptBehaviour
    {
        private UIInput mInput;
        private UIListContent mCost;

        protected override void Start()
        {
            mInput = UnityHelper.Get<UIInput>(transform, "Input");
            mCost = UnityHelper.Get<UIListContent>(transform, "Cost");
            mCost.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
            EventDelegate.Add(UnityHelper.GetButton(transform, "CreateBtn").onClick, OnCreate);
            EventDelegate.Add(UnityHelper.GetButton(transform, "CloseBtn").onClick, OnClose);
            base.Start();
        }

        protected override void CommitData()
        {
            // Data can still be null here; the cost list then keeps what it showed before.
            if (mData == null)
            {
                return;
            }
            // Data is read as a list of ResourceValue, each shown by a GoodsItemRenderer.
            mCost.DataProvider = new ListCollection(ObjectHelper.Get<System.Collections.Generic.List<ResourceValue>>(mData));
        }

        private void OnCreate()
        {
            AudioManager.PlayButtonSound();
            ModelManager.GetModel<ArmyGroupModel>().OnCreateFamily(mInput.value);
        }

        private void OnClose()
        {
            // Close only hides the window, so reopening it keeps the typed name and the cost list.
            gameObject.SetActive(false);
        }
    }
}
