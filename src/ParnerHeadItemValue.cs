/// <summary>
/// A hero a union asks for, and whether it is in the line-up or among the partners.
/// </summary>
public class ParnerHeadItemValue
{
    public XmlHero hero;
    public bool isOnLine;
}
