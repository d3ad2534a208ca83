using System.Collections.Generic;

/// <summary>
/// The secret store's open reply: the goods on sale.
/// </summary>
public class SecretStoreValue
{
    public List<SecretStoreItemValue> shopList;
}
