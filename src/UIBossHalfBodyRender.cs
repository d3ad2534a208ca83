/// <summary>
/// A boss's half-length image, as UIHeroHalfBodyRender shows a hero's.
/// </summary>
public class UIBossHalfBodyRender : UIHeroHalfBodyRender
{
}
