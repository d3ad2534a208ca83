/// <summary>
/// A hero's attributes before and after a line-up change (FormationModel keeps two).
/// </summary>
public class AttributeByHtidValue
{
}
