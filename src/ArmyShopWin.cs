/*
 * Start builds the goods list once, and CommitData relies on that mList to refill it. Each raw
 * ASObject row of the FamilyShopValue becomes a ResourceValue for display, while the raw rows stay
 * in mData. A tapped entry is traced back to its raw row by its index, and that row's shop_id is
 * held until the confirm alert answers. Only then is it sent to ArmyGroupModel.OnBuyStoreGoods.
 */
namespace AppDLL
{
    // The faction shop (building 200004): the tabs "Tabs/Fine" and "Tabs/Common" ask for their goods,
    // listed as goods rows; a tapped row is bought for its price in contribution.
    public class ArmyShopWin : UIScriptBehaviour
    {
        public TypeEventHandler eventHandler;
        public EventHandler CloseHandler;

        private UIListContent mList;
        /// <summary>
        /// The shop_id of the last tapped row, kept between the tap and the alert's answer.
        /// </summary>
        private object mBuyId;

        protected override void Start()
        {
            EventDelegate.Add(UnityHelper.GetButton(transform, "Tabs/Fine").onClick, OnFine);
            EventDelegate.Add(UnityHelper.GetButton(transform, "Tabs/Common").onClick, OnCommon);
            mList = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
            mList.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
            mList.eventHandler = OnGoods;
            base.Start();
        }

        protected override void CommitData()
        {
            FamilyShopValue val = mData as FamilyShopValue;
            if (val == null)
            {
                return;
            }
            ListCollection goods = new ListCollection();
            foreach (ASObject row in val.list)
            {
                goods.Add(ObjectHelper.Get<ResourceValue>(row));
            }
            mList.DataProvider = goods;
        }

        public void CloseTimer()
        {
        }

        private void OnFine()
        {
            eventHandler("Open_store_fine", null);
        }

        private void OnCommon()
        {
            eventHandler("Open_store_common", null);
        }

        private void OnGoods(string type, object data)
        {
            // The index in the shown list equals the index in val.list because CommitData added
            // one entry per row in order; tapping the third entry reads list[2].
            ASObject row = (ASObject)((FamilyShopValue)mData).list[mList.DataProvider.IndexOf(data)];
            mBuyId = row["shop_id"];
            Alert.Show("Spend " + row["price"] + " contribution to buy it?", string.Empty, 15, null, OnBuy);
        }

        private void OnBuy(uint type)
        {
            if (type == 1)
            {
                ModelManager.GetModel<ArmyGroupModel>().OnBuyStoreGoods(mBuyId);
            }
        }
    }
}
