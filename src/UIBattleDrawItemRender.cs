/// <summary>
/// A card to draw on the battle's win panel ("Battle/BattleDragFinish/Victory/Items").
/// </summary>
public class UIBattleDrawItemRender : UIItemRenderer
{
}
