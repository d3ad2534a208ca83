/// <summary>
/// The four main attributes an item or bonus adds.
/// </summary>
public class AttributeValue
{
    public float hp;
    public float damage;
    public float phyDefend;
    public float magDefend;
}
