/// <summary>
/// An attribute total of the challenge status (Data: a HellBattleProperty): its name and percent
/// in "Label".
/// </summary>
public class HellBattleLabel : UIScriptBehaviour
{
    protected override void CommitData()
    {
        HellBattleProperty property = (HellBattleProperty)mData;
        XmlNumericBaseCell numeric = XmlModel.Get<XmlNumericBaseCell>(property.type);
        UnityHelper.GetLabel(transform, "Label").text = "[f8e406]" + numeric.display_st + "[01fd30]+" + property.value + "%";
    }
}
