// A row of Inferno's yesterday ranking (HellBattleRankVO).
public class HellBattleRankItemRenderer : UIItemRenderer
{
    protected override void CommitData()
    {
        // The cast throws InvalidCastException when the list holds anything but a
        // HellBattleRankVO; each of the five labels takes one field, with numbers passed through
        // ToString.
        HellBattleRankVO value = (HellBattleRankVO)mData;
        UnityHelper.GetLabel(transform, "Order").text = value.order.ToString();
        UnityHelper.GetLabel(transform, "Name").text = value.nickname;
        UnityHelper.GetLabel(transform, "Level").text = value.level.ToString();
        UnityHelper.GetLabel(transform, "Floor").text = value.floor.ToString();
        UnityHelper.GetLabel(transform, "Star").text = value.total_star.ToString();
    }
}
