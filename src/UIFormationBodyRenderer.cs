/// <summary>
/// A hero's figure in the line-up's hero panel ("Formation/Lineup/HeroPanel/HeroBody").
/// </summary>
public class UIFormationBodyRenderer : UIItemRenderer
{
}
