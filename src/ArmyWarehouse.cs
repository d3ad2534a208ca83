namespace AppDLL
{
    // The faction warehouse: its goods (Data: the 9,20 rows) as goods rows.
    public class ArmyWarehouse : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;

        protected override void CommitData()
        {
            UIListContent list = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
            list.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
            list.DataProvider = mData as ListCollection;
        }
    }
}
