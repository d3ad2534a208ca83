/// <summary>
/// A row of a hero sell list: the hero and whether it is ticked.
/// </summary>
public class HeroCheckValue
{
    public HeroValue hero;
    public bool isSelected;
}
