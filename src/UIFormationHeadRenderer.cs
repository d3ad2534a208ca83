/// <summary>
/// A hero's head in the line-up's head list ("Formation/Lineup/HeadPanel").
/// </summary>
public class UIFormationHeadRenderer : UIItemRenderer
{
}
