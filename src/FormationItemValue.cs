/// <summary>
/// A line-up slot (hpos 1-6) or partner slot (7-12): the hero in it, or empty, or locked until
/// lockLevel; isSelected marks the hero whose equipment the screen shows.
/// </summary>
public class FormationItemValue
{
    public HeroValue hero;
    public int hpos;
    public bool isEmpty;
    public bool isLock;
    public bool isSelected;
    public int lockLevel;
}
