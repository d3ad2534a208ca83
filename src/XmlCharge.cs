/// <summary>
/// Top-up row: the price, the ingots it gives (coins_num), the regular bonus (gave_num) and the
/// first top-up bonus (gave_num2, 0 for none).
/// </summary>
public class XmlCharge
{
    public int id;
    public int price;
    public string coins_num;
    public string gave_num;
    public int gave_num2;
}
