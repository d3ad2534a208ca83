/// <summary>
/// The player's reward when a Dragonlord fight ends (push 100,117): the damage dealt and the
/// prestige earned.
/// </summary>
public class BossBattleNormalRewardVO
{
    public int damage;
    public int prestige;
}
