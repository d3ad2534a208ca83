/// <summary>
/// Inferno Challenge stage row (HellBattleModel.HellId): the text of its reward.
/// </summary>
public class XmlHellArmy
{
    public int id;
    public string reward_info;
}
