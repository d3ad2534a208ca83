/// <summary>
/// A union (XmlUnion row) of a hero, and whether its heroes are all in the team.
/// </summary>
public class UnionValue
{
    public int id;
    public bool isActive;
}
