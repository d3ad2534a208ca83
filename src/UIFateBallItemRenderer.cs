/// <summary>
/// A fate ball of the fate screen ("Fate/FatePanel/FateMain/FateBall").
/// </summary>
public class UIFateBallItemRenderer : UIItemRenderer
{
}
