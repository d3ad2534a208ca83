/// <summary>
/// The rewards of a faction dungeon fight (Data: BattleRewardValue): "Exp", "Silver", "Soul" and
/// the goods ("Rewards/ListContent"); "Confirm" raises "FinishConfirm".
/// </summary>
public class BattleFamilyFinishController : UIItemRenderer
{
    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Confirm").onClick, OnConfirm);
        base.Start();
    }

    private void OnConfirm()
    {
        eventHandler("FinishConfirm");
    }

    protected override void CommitData()
    {
        BattleRewardValue val = mData as BattleRewardValue;
        // Data of any other type leaves the labels and list as they were.
        if (val != null)
        {
            UnityHelper.GetLabel(transform, "Exp").text = val.exp.ToString();
            UnityHelper.GetLabel(transform, "Silver").text = val.silver.ToString();
            UnityHelper.GetLabel(transform, "Soul").text = val.soul.ToString();
            UIListContent list = UnityHelper.Get<UIListContent>(transform, "Rewards/ListContent");
            list.ItemRenderer = AssetManager.LoadAtControls("GoodsItemRenderer");
            ListCollection goods = new ListCollection();
            // val.rewards has to be non-null; each ResourceValue is converted with ToValue for the
            // goods renderer, and an empty array gives an empty list.
            foreach (ResourceValue reward in val.rewards)
            {
                goods.Add(reward.ToValue());
            }
            list.DataProvider = goods;
        }
    }
}
