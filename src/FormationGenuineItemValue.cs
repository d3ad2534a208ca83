/// <summary>
/// A genuine slot (hpos 1-8) of the selected hero: the genuine set in it, or empty, or locked until
/// lockLevel.
/// </summary>
public class FormationGenuineItemValue : FormationItemValue
{
    public GenuineValue genuine;
}
