/// <summary>
/// A genuine slot of the line-up's selected hero ("Formation/Lineup/HeroPanel/HeroGenuine").
/// </summary>
public class UIFormationGenuineItemRenderer : UIItemRenderer
{
}
