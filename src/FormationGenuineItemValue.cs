/// <summary>
/// A genuine slot (1-8) of the selected hero: the genuine set in it, or empty, or locked until
/// lockLevel.
/// </summary>
public class FormationGenuineItemValue
{
    public GenuineValue genuine;
    public int hpos;
    public bool isEmpty;
    public bool isLock;
    public int lockLevel;
}
