/// <summary>
/// Holds damage rate and coin reward data, both kept as strings.
/// </summary>
public class XmlActivityCoins
{
    public string damage_rate;
    public string rewards_coins;
}
