/// <summary>
/// Orchard region: what occupying costs ("type,id,amount|..."), normally and in the daily
/// special_time, when looting costs extra.
/// </summary>
public class XmlPeentoPage
{
    public int id;
    public string gold_consume;
    public string special_consume;
    public string special_time;
}
