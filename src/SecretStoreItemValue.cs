/// <summary>
/// One good of the secret store: sid its XmlMystery row (price), bid/id/num the goods, has 1 once
/// bought.
/// </summary>
public class SecretStoreItemValue
{
    public int bid;
    public int id;
    public int num;
    public int sid;
    public int has;
}
